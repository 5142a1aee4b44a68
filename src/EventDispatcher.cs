/*
 * Lazily creates one dispatcher and, on first access, one EventManager. Every caller that reaches
 * the bus through GetInstance().GetEventManagerInstance therefore subscribes and fires on the same
 * shared dictionary.
 */
using UnityEngine;

public class EventDispatcher {
    private static EventDispatcher instacne;
    public EventDispatcher() {

    }
    public static EventDispatcher GetInstance() {
        if(instacne == null) {
            instacne = new EventDispatcher();
        }
        return instacne;
    }


    EventManager eventManagerInstance;
    bool isInitEventManager = false;
    public EventManager GetEventManagerInstance {
        get {
            if(!isInitEventManager) {
                eventManagerInstance = new EventManager();
                isInitEventManager = true;
            }
            return eventManagerInstance;
        }
        private set { }
    }
}

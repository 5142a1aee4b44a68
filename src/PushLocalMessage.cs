/*
 * Component whose only member is a static instance field, initially null.
 */
using UnityEngine;

public class PushLocalMessage : MonoBehaviour 
{
    //推送类  
    public static PushLocalMessage instance = null;
}

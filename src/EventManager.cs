/*
 * Provides a string-keyed event bus in which each event code maps to one multicast delegate of a
 * single Action shape. AddEventListener and RemoveEventListener first check that the listener's
 * delegate type matches what is already stored under the code, then combine or subtract it.
 * TriggerEvent looks up the code, checks each listener's type against the argument types given,
 * and invokes the listeners one at a time. A listener that throws is only logged, so the rest
 * still run, but a type mismatch throws to the caller. EventStringEnum collects the code strings
 * used as keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class EventManager {
    /// <summary>
    /// A value may be null. The key remains after its last listener is removed, because delegate
    /// subtraction yields null rather than deleting the entry.
    /// </summary>
    Dictionary<string, Delegate> eventDict = new Dictionary<string, Delegate>();
    /// <summary>
    /// Exposes the live dictionary itself. The empty setter ignores any assignment.
    /// </summary>
    public Dictionary<string, Delegate> EventDict {
        get {
            return eventDict;
        }
        private set {
        }
    }

    /// <summary>
    /// 判断该事件是否已存在
    /// </summary>
    /// <param name="eventCode"></param>
    /// <returns></returns>
    public bool IsContainsEvent( string eventCode ) {
        // Still true after every listener has been removed, because removal leaves the key mapped
        // to null.
        return eventDict.ContainsKey( eventCode );
    }

    /// <summary>
    /// 清除所有的事件
    /// </summary>
    public void Clear() {
        // Drops every code and listener at once. Later RemoveEventListener calls then find no key
        // and do nothing.
        eventDict.Clear();
    }

    #region 添加侦听者                                                                               
    /// <summary>
    /// 添加侦听，若该事件枚举不在字典中，就给它添加一个键值对，并且赋给它一个空的委托type（，为了方便以后使用其GetType），
    /// 若该事件枚举已经在字典中，只检查该监听的类型是否与所要添加的类型相同
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    private void CheckAnd_AddNewListener( string eventCode, Delegate listener ) {
        // Inserting null first lets the Add methods cast and combine unconditionally, since
        // combining null with a delegate returns that delegate.
        if(!eventDict.ContainsKey( eventCode )) {
            eventDict.Add( eventCode, null );
        }
        //此处可以理解为获取了单播的类型，主要用于判断添加的监听该事件参数列表中的参数个数和类型是否与所要添加的监听相同
        Delegate d = eventDict[eventCode];
        // Only a non-null stored delegate fixes the shape. For example, after
        // AddEventListener<int>("X", f), adding an Action<string> under "X" throws. Once every int
        // listener has been removed, the code accepts any shape again.
        if(d != null && d.GetType() != listener.GetType()) {
            throw new Exception( string.Format( "trying to add incorrect eventCode Is {0}  need Listener eventCode Is {1} , given listener eventCode Is {2}.", eventCode, d.GetType(), listener.GetType() ) );
        }
    }

    /// <summary>
    /// 判断是否能够移除侦听
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    /// <returns>是否可以移除该侦听</returns>
    private bool CheckIsCanRemoveListener( string eventCode, Delegate listener ) {
        //首先该字典中是否已存在该事件
        bool result = false;
        // An unknown code returns false, so removal becomes a no-op. A known code whose value is
        // null returns true, and subtracting from null stays null.
        if(!eventDict.ContainsKey( eventCode )) {
            result = false;
        } else {
            result = true;
            Delegate d = eventDict[eventCode];
            // Removing a listener that was never added does nothing silently, but a mismatched
            // delegate shape throws.
            if(d != null && d.GetType() != listener.GetType()) {
                throw new Exception( string.Format( "trying to remove incorrect eventCode Is {0}  need Listener eventCode Is {1} , given listener eventCode Is {2}.", eventCode, d.GetType(), listener.GetType() ) );
            }
        }
        return result;
    }


    // 给事件添加侦听
    public void AddEventListener( string eventCode, Action listener ) {
        CheckAnd_AddNewListener( eventCode, listener );
        // + appends to the invocation list, so a method added twice runs twice per trigger.
        eventDict[eventCode] = ( Action ) eventDict[eventCode] + listener;
    }

    // 给事件添加侦听
    public void AddEventListener<T>( string eventCode, Action<T> listener ) {
        CheckAnd_AddNewListener( eventCode, listener );
        eventDict[eventCode] = ( Action<T> ) eventDict[eventCode] + listener;
    }

    // 给事件添加侦听
    public void AddEventListener<T, U>( string eventCode, Action<T, U> listener ) {
        CheckAnd_AddNewListener( eventCode, listener );
        eventDict[eventCode] = ( Action<T, U> ) eventDict[eventCode] + listener;
    }

    // 给事件添加侦听
    public void AddEventListener<T, U, K>( string eventCode, Action<T, U, K> listener ) {
        CheckAnd_AddNewListener( eventCode, listener );
        eventDict[eventCode] = ( Action<T, U, K> ) eventDict[eventCode] + listener;
    }

    #endregion

    #region 移除侦听
    /// <summary>
    /// 给事件移除侦听
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener( string eventCode, Action listener ) {
        if(CheckIsCanRemoveListener( eventCode, listener )) {
            // Delegate subtraction removes only the last matching occurrence, so a listener added
            // twice needs two removals.
            eventDict[eventCode] = ( Action ) eventDict[eventCode] - listener;
        }
    }

    /// <summary>
    /// 给事件移除侦听
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener<T>( string eventCode, Action<T> listener ) {
        if(CheckIsCanRemoveListener( eventCode, listener )) {
            Delegate d = eventDict[eventCode];
            d = ( Action<T> ) d - listener;
            eventDict[eventCode] = d;
        }
    }

    /// <summary>
    /// 给事件移除侦听
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener<T, U>( string eventCode, Action<T, U> listener ) {
        if(CheckIsCanRemoveListener( eventCode, listener )) {
            eventDict[eventCode] = ( Action<T, U> ) eventDict[eventCode] - listener;
        }
    }

    /// <summary>
    /// 给事件移除侦听
    /// </summary>
    /// <param name="eventCode"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener<T, U, K>( string eventCode, Action<T, U, K> listener ) {
        if(CheckIsCanRemoveListener( eventCode, listener )) {
            eventDict[eventCode] = ( Action<T, U, K> ) eventDict[eventCode] - listener;
        }
    }
    #endregion
    #region 触发事件

    /// <summary>
    /// 给事件触发，调用所有侦听该事件的方法
    /// </summary>
    /// <param name="eventCode"></param>
    public void TriggerEvent( string eventCode ) {
        Delegate d = null;
        // A code that was never registered is ignored without error.
        if(eventDict.TryGetValue( eventCode, out d )) {
            if(d == null)
                return;
            // GetInvocationList returns a separate array. Listeners that subscribe or unsubscribe
            // during dispatch therefore do not change this pass.
            Delegate[] ds = d.GetInvocationList();
            for(int i = 0; i < ds.Length; i++) {
                // All entries of a combined delegate share one type, so this check fails on the
                // first entry or not at all. It fails when the caller's type arguments differ from
                // the registered shape, for example TriggerEvent<long> on a code registered with
                // Action<int>.
                if(ds[i].GetType() != typeof( Action )) {
                    throw new Exception( string.Format( "triggerEvnet {0} error : eventCode of parameters are not match.", eventCode ) );
                }
                Action _d = ( Action ) ds[i];
                try {
                    // Each listener runs in its own try/catch, so one failing handler is logged
                    // and the remaining handlers still run.
                    _d();
                } catch(Exception ex) {

                    Debug.LogError( ex.ToString() );
                }
            }
        }
    }

    public void TriggerEvent<T>( string eventCode, T params01 ) {
        Delegate d = null;
        if(eventDict.TryGetValue( eventCode, out d )) {
            if(d == null)
                return;
            Delegate[] ds = d.GetInvocationList();
            for(int i = 0; i < ds.Length; i++) {
                if(ds[i].GetType() != typeof( Action<T> )) {
                    throw new Exception( string.Format( "triggerEvnet {0} error : eventCode of parameters are not match. Needed type {1}, given p1 type {2}.", eventCode, ds[i].GetType(), params01.GetType() ) );
                }
                Action<T> _d = ( Action<T> ) ds[i];
                try {
                    _d( params01 );
                } catch(Exception ex) {

                    Debug.LogError( ex.ToString() );
                }
            }
        }
    }

    public void TriggerEvent<T, U>( string eventCode, T params01, U params02 ) {
        Delegate d = null;
        if(eventDict.TryGetValue( eventCode, out d )) {
            if(d == null)
                return;
            Delegate[] ds = d.GetInvocationList();
            for(int i = 0; i < ds.Length; i++) {
                if(ds[i].GetType() != typeof( Action<T, U> )) {
                    throw new Exception( string.Format( "triggerEvnet {0} error : eventCode of parameters are not match. Needed type{1}, given p1 p2 type [{2}], [type{3}].", eventCode, ds[i].GetType(), params01.GetType(), params02.GetType() ) );
                }
                Action<T, U> _d = ( Action<T, U> ) ds[i];
                try {
                    _d( params01, params02 );
                } catch(Exception ex) {
                    Debug.LogError( ex.ToString() );
                }
            }
        }
    }

    public void TriggerEvent<T, U, K>( string eventCode, T params01, U params02, K params03 ) {
        Delegate d = null;
        if(eventDict.TryGetValue( eventCode, out d )) {
            if(d == null)
                return;
            Delegate[] ds = d.GetInvocationList();
            for(int i = 0; i < ds.Length; i++) {
                if(ds[i].GetType() != typeof( Action<T, U, K> )) {
                    throw new Exception( string.Format( "triggerEvnet {0} error : eventCode of parameters are not match. Needed type{1}, given p1 p2 p3 type [{2}], [type{3}],[4].", eventCode, ds[i].GetType(), params01.GetType(), params02.GetType(), params03.GetType() ) );
                }
                Action<T, U, K> _d = ( Action<T, U, K> ) ds[i];
                try {
                    _d( params01, params02, params03 );
                } catch(Exception ex) {
                    // Logs only ex.Message, without the stack trace that the zero- to two-argument
                    // overloads log.
                    Debug.LogError( ex.Message );
                }
            }
        }
    }

    /// <summary>
    /// Applies the same type check and per-listener logging as the other overloads, for
    /// Action&lt;T, U, K, M&gt; delegates.
    /// </summary>
    public void TriggerEvent<T, U, K, M>( string eventCode, T params01, U params02, K params03, M params04 ) {
        Delegate d = null;
        if(eventDict.TryGetValue( eventCode, out d )) {
            if(d == null)
                return;
            Delegate[] ds = d.GetInvocationList();
            for(int i = 0; i < ds.Length; i++) {
                if(ds[i].GetType() != typeof( Action<T, U, K, M> )) {
                    throw new Exception( string.Format( "triggerEvnet {0} error : eventCode of parameters are not match. Needed type{1}, given p1 p2 p3 type [{2}], [type{3}],[4].", eventCode, ds[i].GetType(), params01.GetType(), params02.GetType(), params03.GetType(), params04.GetType() ) );
                }
                Action<T, U, K, M> _d = ( Action<T, U, K, M> ) ds[i];
                try {
                    _d( params01, params02, params03, params04 );
                } catch(Exception ex) {
                    Debug.LogError( ex.Message );
                }
            }
        }
    }
    #endregion

}

/// <summary>
/// The string values are the dictionary keys, so two constants with the same text would address the
/// same event.
/// </summary>
public class EventStringEnum {
    public const string OnSensitivityValueChanged = "ON_SENSITIVITY_VALUE_CHANGED_EVENT";
    public const string OnChooseMap = "ON_CHOOSE_MAP_EVENT";
    public const string OnVolumeChanged = "ON_VOLUME_CHANGED";
    public const string OnMoneyNumChanged = "ON_MONEYNUM_CHANGED";
    public const string OnPickUpWeaponItem = "ON_PICK_UP_WEAPON_ITEM";
    public const string OnPromotionAdsOn = "ON_Promotion_Ads_On";
    public const string OnGooglePlayPurchaseFailed = "On_GooglePlay_PurchaseFailed";
    public const string OnGooglePlayPurchaseSuccess = "On_GooglePlay_PurchaseSuccess";
    public const string OnPlayFabLeaderBoardChanged = "On_OnPlayFabLeaderBoardChanged";
    public const string OnLeaderboardPlayerInfoChanged = "On_OnLeaderboardPlayerInfoChanged";
    public const string OnPlayFabLoginSuccess = "On_OnPlayFabLoginSuccess";
    public const string OnPlayFabHeadDownloadSuccess = "On_OnPlayFabHeadDownloadSuccess";
    public const string OnSelfInfoChanged = "On_OnSelfInfoChanged";
    public const string OnUnlockMapByMoney = "On_OnUnlockMapByCost";
    public const string OnSelectedMapChanged = "On_OnSelectedMapChanged";
    public const string OnHighlyRecommentedDataDownload = "On_HighlyRecommentedData_DownLoad";
    public const string OnCommonRecommentedIconChanged = "On_Common_Recommented_Icon_Chanegd";
    public const string OnHighlyRecommentedIconChanged = "On_Highly_Recommented_Icon_Chanegd";
    public const string OnFacebookNativeAdsLoaded = "On_FacebookNative_Ads_Loaded";
}

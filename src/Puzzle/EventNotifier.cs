/*
 * Sends battle events to handlers in the order they were added. Awake registers one handler first:
 * either the default handler or, for three mission IDs, a tutorial wrapper that is given the
 * default handler and registered in its place. Other components join through AddHandler, and each
 * event method calls the matching callback on every handler.
 */
using UnityEngine;
using System.Collections.Generic;

using Network;

namespace Puzzle {

// バトルイベントを各クラスに伝搬する
public class EventNotifier : SingletonMonoBehaviour<EventNotifier>
{
    public interface Handler
    {
        void OnReady();
        void OnStart();
        void OnAttack();
        void OnDamage();
        void OnFirstWave();
        void OnCutIn();
    }
    /// <summary>
    /// Created in Awake, so AddHandler called before this object's Awake would find no list.
    /// </summary>
    private IList<Handler> handlers;

    private void Awake()
    {
        handlers = new List<Handler>();

        MissionStage stage = SingletonMonoBehaviour<BattleSerializeData>.Instance.stage;
        Handler handler = SingletonMonoBehaviour<DefaultHandler>.Instance;
        TutorialWrapper wrapper = null;
        // Only mission IDs 999901–999903 select a tutorial wrapper; every other ID keeps the
        // default handler alone.
        switch (stage.missionId) {
            case 999901: wrapper = SingletonMonoBehaviour<TutorialWrapper1>.Instance; break;
            case 999902: wrapper = SingletonMonoBehaviour<TutorialWrapper2>.Instance; break;
            case 999903: wrapper = SingletonMonoBehaviour<TutorialWrapper3>.Instance; break;
            default: break;
        }

        if (wrapper != null) {
            // The wrapper is handed the default handler and then replaces it, so only the wrapper
            // is in the list.
            wrapper.SetHandler(handler);
            handler = wrapper;
        }

        handlers.Add(handler);
    }

    public void AddHandler(Handler handler)
    {
        handlers.Add(handler);
    }

    public void Ready()
    {
        foreach (var h in handlers) { h.OnReady(); }
    }

    public void StartEvent()
    {
        foreach (var h in handlers) { h.OnStart(); }
    }

    public void Attack()
    {
        foreach (var h in handlers) { h.OnAttack(); }
    }

    public void Damage()
    {
        foreach (var h in handlers) { h.OnDamage(); }
    }

    public void FirstWave()
    {
        foreach (var h in handlers) { h.OnFirstWave(); }
    }

    public void CutIn()
    {
        foreach (var h in handlers) { h.OnCutIn(); }
    }
}

}

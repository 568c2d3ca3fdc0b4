/*
 * A slot item that, when used, runs each entry of skills in order and then blocks reuse until its
 * cool time has counted down. The object is switched on when used and off when the countdown ends.
 * Of the nested entry types, PlayAnimation is the one that overrides Use: it cross-fades the
 * controller's animator to its state name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill : SlotItem
{
    public Base[] skills;
    public List<Thing.Type> requiredThingTypes;

    private StatS coolTime;

    [HideInInspector] public bool isCoolTimeEnd = true;

    public override SlotItem InitInstance(Controllable _ctrl, SlotItemS _s)
    {
        base.InitInstance(_ctrl, _s);

        coolTime = StatStatic.Get(s.stats, StatType.CoolTime);

        // coolTime.m is set from coolTime.r.i on every InitInstance.
        coolTime.m = coolTime.r.i;

        return this;
    }

    public override SlotItem Use(Controllable _ctrl, bool _isOn, Actor _to = null, int _idx = 0)
    {
        // Ignored until the previous countdown has finished.
        if (!isCoolTimeEnd) { return this; }

        gameObject.SetActive(true);
        StartCoroutine(IEnum_checkCoolTime());

        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].Use(_ctrl, _isOn, _to);
        }

        return this;
    }

    protected IEnumerator IEnum_checkCoolTime()
    {
        isCoolTimeEnd = false;
        // Counts down in 0.1-second steps and writes each step into coolTime.c. For example, m = 1
        // gives roughly ten steps, with c ending near zero before the object is switched off.
        var t = coolTime.m;

        while(t > 0)
        {
            t -= 0.1f;
            coolTime.c = t;
            yield return new WaitForSeconds(0.1f);
        }

        gameObject.SetActive(false);
        isCoolTimeEnd = true;
    }


    public abstract class Base
    {
        public Skill skill;

        public virtual void Use(Controllable _ctrl, bool isOn, Actor to = null)
        {
        }
    }

    public class StartBuff : Base
    {
        public Buff buff;
    }

    public class OnPlace : Base
    {
        public GameObject instance;
        public Vector3 pos;
        public Quaternion rot;
        public float interval;
        public int leftCnt;
    }

    public class OnPlaceLocal : Base
    {
        public GameObject instance;
        public Vector3 pos;
        public Quaternion rot;
        public float interval;
        public int leftCnt;
    }

    public class FollowParent : Base
    {
        public GameObject instance;
        public Vector3 pos;
        public Quaternion rot;
    }

    public class PlayAnimation : Base
    {
        public string ani;
        public override void Use(Controllable _ctrl, bool isOn, Actor to = null)
        {
            _ctrl.anim.CrossFade(ani, 0.01f);
        }
    }

    public class DoSomething : Base
    {
        public UnityEvent act;
    }
}

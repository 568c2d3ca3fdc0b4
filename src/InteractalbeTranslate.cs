/*
 * An Interactable that switches an object between two poses with an eased animation each time it
 * is used: local position, rotation and/or scale, from A to B and back. Uses take turns: the first
 * plays A to B, the next B to A. A non-zero keycode locks it until the user's Pawn carries an item
 * whose Keycode data equals that value; the item is then removed and the lock cleared. While the
 * animation runs, the object sits on the Default layer and further interactions are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class InteractalbeTranslate : Interactable
{
    public AudioClip ac_onInteract;
    public AudioClip ac_onLocked;
    public AudioClip ac_onUnlock;
    public bool isMove;
    public Vector3 posA, posB;
    public bool isRotate;
    public Vector3 angA, angB;
    public bool isScale;
    public Vector3 scaA, scaB;

    /// <summary>
    /// Flips after each finished animation. False means the next run plays A to B.
    /// </summary>
    private bool isOn;
    private bool isOnTranslate;
    private AudioSource aSource;

    public bool canLock;

    /// <summary>
    /// Zero means unlocked. It is set to zero when the key item is spent, so the lock opens for
    /// good.
    /// </summary>
    [SerializeField] private float keycode;
    [SerializeField] private string password;
    [SerializeField] private List<JLang.LongData> dials_locked;

    public float duration = 1;

    protected override void Awake()
    {
        base.Awake();
        aSource = GetComponent<AudioSource>();
    }

    public override void OnInteract(Controllable _ctrl)
    {
        if(isOnTranslate) { return; }

        if(keycode !=0)
        {
            // The locked path assumes the caller is a Pawn.
            Pawn pawn = (Pawn)_ctrl;
            SlotItemS siS = null;

            for(int i = 0; i < pawn.s.thingSs.Count; i++)
            {
                // Keys match by exact float equality of their Keycode data value.
                ActorData data = pawn.s.thingSs[i].datas.Find(x => x.type == ActorData.Type.Keycode && x.val == keycode);

                if(data != null)
                {
                    siS = pawn.s.thingSs[i];
                    break;
                }
            }

            if(siS != null)
            {
                // The key item is removed from the pawn's inventory when it opens the lock.
                pawn.s.thingSs.Remove(siS);
                keycode = 0;

                StartCoroutine("IEnum_translate");
            }
            else
            {
                // Taken off the Interactable layer while the locked dialog is shown; the dialog's
                // callback puts it back.
                gameObject.layer = (int)Layer.Default;
                StartCoroutine(Jui.ins.IEnum_showDialog(dials_locked, () =>
                {
                    gameObject.layer = (int)Layer.Interactable;
                }, 10f));
            }
            return;
        }
        else if(password != string.Empty)
        {
            return;
        }
        else
        {
            StartCoroutine("IEnum_translate");
        }
    }

    private IEnumerator IEnum_translate()
    {
        gameObject.layer = (int)Layer.Default;

        isOnTranslate = true;
        var t = 0f;
        // With duration 1, speed is 1 and t reaches 1 after about one second of frames; with
        // duration 2 it takes about twice as long.
        var speed = 1 / duration;

        if (aSource && ac_onInteract)
        {
            aSource.PlayOneShot(ac_onInteract);
        }
        
        while (t < 1)
        {
            t += Time.deltaTime * speed;

            // isOn still holds the previous state here, so true plays B back to A.
            if (isOn)
            {
                if (isMove)
                    tr.localPosition = Vector3.Lerp(posB, posA, ACurveManager.ins.easeInOut.Evaluate(t));
                if (isRotate)
                    tr.localEulerAngles = Vector3.Lerp(angB, angA, ACurveManager.ins.easeInOut.Evaluate(t));
                if (isScale)
                    tr.localScale = Vector3.Lerp(scaB, scaA, ACurveManager.ins.easeInOut.Evaluate(t));
            }
            else
            {
                if (isMove)
                    tr.localPosition = Vector3.Lerp(posA, posB, ACurveManager.ins.easeInOut.Evaluate(t));
                if (isRotate)
                    tr.localEulerAngles = Vector3.Lerp(angA, angB, ACurveManager.ins.easeInOut.Evaluate(t));
                if (isScale)
                    tr.localScale = Vector3.Lerp(scaA, scaB, ACurveManager.ins.easeInOut.Evaluate(t));
            }

            yield return null;
        }

        isOnTranslate = false;
        // Flipped only after the run ends; isOnTranslate blocks interactions in the meantime.
        isOn = !isOn;

        gameObject.layer = (int)Layer.Interactable;
    }
}

/*
 * Takes a human pawn onto and along a ladder. On interaction the pawn's controller and physics are
 * switched off, and over about one second it turns to face the down anchor and slides to its x/z.
 * Climbing then follows vertical input through the animator's root motion. It ends when the pawn
 * is at or below the down anchor's height while pushing down, or within 1.7 units of the up
 * anchor's height while pushing up; in the second case a top-exit animation plays before control
 * returns. The human field holds the climber for both coroutines.
 */
using UnityEngine;
using System.Collections;

public class Ladder : Interactable
{
    public Transform down, up;

    private PawnHuman human;

    public override void OnInteract(Controllable _ctrl)
    {
        base.OnInteract(_ctrl);
        // Started by name so that the coroutine receives _ctrl as its single argument.
        StartCoroutine("IEnum_useLadder", (Pawn)_ctrl);
    }

    private IEnumerator IEnum_useLadder(PawnHuman _human)
    {
        human = _human;
        human.control.enabled = false;
        human.rg.useGravity = false;
        human.rg.isKinematic = true;

        float t = 0f;

        while (t < 1)
        {
            t += Time.deltaTime;

            // Each frame blends from the current transform toward the target with a growing t, so
            // the move eases out and reaches the target exactly once t is at least 1.
            human.tr.rotation = Quaternion.Lerp(human.tr.rotation, down.rotation, t);        
            human.tr.position = Vector3.Lerp(human.tr.position, new Vector3(down.position.x, human.tr.position.y, down.position.z), t);

            yield return null;
        }

        human.rg.useGravity = false;
        human.rg.isKinematic = true;
        human.pView.RPC("Rpc_animCrossFade", PhotonTargets.All, "LadderStay", 0.02f, 0);

        while (true)
        {
            // Input is updated here because the pawn's controller is disabled while it is on the
            // ladder.
            human.control.curInput.UpdateInput(Time.deltaTime);
            human.anim.SetFloat(AnimParam.moveY, human.control.curInput.move.y);
            // Vertical movement comes from the animator's root motion, added to the rigidbody
            // position each frame.
            human.rg.position += human.anim.deltaPosition;

            // Input between -0.1 and 0.1 counts as neither up nor down.
            if (human.control.curInput.move.y < -0.1f)
            {
                if(human.tr.position.y <= down.position.y)
                {
                    human.pView.RPC("Rpc_animCrossFade", PhotonTargets.All, "Loco", 0.02f, 0);

                    human.control.enabled = true;
                    human.rg.useGravity = true;
                    human.rg.isKinematic = false;
                    break;
                    
                }
            }
            
            if (human.control.curInput.move.y > 0.1f)
            {
                if(human.tr.position.y >= up.position.y - 1.7f)
                {
                    human.anim.SetFloat("moveY", 1);
                    // The capsule is a trigger during the top exit and goes back to solid
                    // afterwards.
                    human.GetComponent<CapsuleCollider>().isTrigger = true;

                    yield return new WaitForSeconds(0.2f);

                    human.pView.RPC("Rpc_animCrossFade", PhotonTargets.All, "TopExit", 0.05f, 0);

                    // IEnum_fixedUpdate keeps applying root motion at physics rate during the
                    // one-second exit animation and is stopped before control is restored.
                    StartCoroutine("IEnum_fixedUpdate");
                    yield return new WaitForSeconds(1);
                    human.pView.RPC("Rpc_animCrossFade", PhotonTargets.All, "Loco", 0.02f, 0);

                    StopCoroutine("IEnum_fixedUpdate");
                    human.GetComponent<CapsuleCollider>().isTrigger = false;
                    human.control.enabled = true;
                    human.rg.useGravity = true;
                    human.rg.isKinematic = false;
                    break;
                }
            }

            yield return null;
        }
    }

    private IEnumerator IEnum_fixedUpdate()
    {
        while (true)
        {
            human.rg.position += human.anim.deltaPosition;
            yield return new WaitForFixedUpdate();
        }
    
    }
}

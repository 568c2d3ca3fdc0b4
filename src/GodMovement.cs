/*
 * Drives a free-flying object in an endless coroutine that runs one step after each physics step.
 * On Android, a touch on the left half of the screen moves the object by its drag distance from
 * where it began, and a touch on the right half turns it by finger motion. On other platforms, the
 * movement axes move it at walking speed, or running speed while Left Shift is held, and dragging
 * with the left mouse button turns it. Pitch is kept within ±70 degrees on both paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GodMovement : MonoBehaviour{
    public bool useGravity;
    public float walkSpeedPerHour = 6f;     //in km
    public float runSpeedPerHour = 20f;     //in km
    float walkSpeedPerSec;
    float runSpeedPerSec;

    /// <summary>
    /// Because Start returns IEnumerator, Unity runs it as a coroutine, and both loops keep
    /// yielding WaitForFixedUpdate for the object's lifetime.
    /// </summary>
    IEnumerator Start(){
        Transform tr = transform;
        Rigidbody rigid = GetComponent<Rigidbody>();
        rigid.useGravity = useGravity;

        Vector2 moveInput = Vector2.zero;
        Vector2 lookInput = Vector2.zero;
        float angX = 0f;
        float angY = 0f;

        //in m
        walkSpeedPerSec = walkSpeedPerHour*1000/60/60 ;
        // This line and the one above convert km/h to m/s: 20 km/h × 1000 / 60 / 60 ≈ 5.56 m/s,
        // and 6 km/h ≈ 1.67 m/s.
        runSpeedPerSec = runSpeedPerHour*1000/60/60;

        if(Application.platform == RuntimePlatform.Android){
            Vector2 touchLclickPos = Vector2.zero;
            // These are declared outside the loop, so the last touch seen on each half carries
            // into later steps when no touch on that side is reported.
            Touch touchR = new Touch();
            Touch touchL = new Touch();
            
            while(true){
                lookInput = Vector3.zero;
                moveInput = Vector3.zero;

                for(int i = 0; i < Input.touchCount; i++){
                    // When several touches land on the same half, the one with the higher index
                    // wins.
                    if(Input.touches[i].position.x < Screen.width * 0.5f){
                        touchL = Input.touches[i];
                    }
                    else{
                        touchR = Input.touches[i];
                    }
                }

                switch(touchL.phase){
                    case TouchPhase.Began:
                        touchLclickPos = touchL.position;
                        break;
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        // Movement is the distance from the point where the left touch began: a
                        // 50-pixel drag × 0.02 gives 1.0, the clamp limit.
                        moveInput = (touchL.position - touchLclickPos) * 0.02f;
                        break;
                }

                switch(touchR.phase){
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        // Looking uses this step's finger motion: a 2-pixel delta × 0.5 reaches
                        // the 1.0 clamp.
                        lookInput = touchR.deltaPosition * 0.5f;
                        break;
                }

                moveInput = Vector2.ClampMagnitude(moveInput, 1f);
                lookInput = Vector2.ClampMagnitude(lookInput, 1f);
            
                // At full input Android moves at 5 units per second (5 × fixedDeltaTime per step),
                // ignoring the walk and run speeds.
                rigid.position += (tr.forward * moveInput.y + tr.right * moveInput.x) * Time.fixedDeltaTime * 5f;

                if(lookInput != Vector2.zero){
                    angX -= lookInput.y * Time.deltaTime * 300f;
                    angY += lookInput.x * Time.deltaTime * 300f;
                    // The ±70 degree pitch limit keeps the view from flipping over straight up or
                    // down.
                    angX = Mathf.Clamp(angX, -70f, 70f);
                }
                // The rotation eases toward the target angles: with a 0.02 s step, 0.02 × 15
                // closes 30% of the remaining gap each step.
                rigid.rotation = Quaternion.Lerp(rigid.rotation, Quaternion.Euler(angX, angY, 0f), Time.fixedDeltaTime * 15f);

                yield return new WaitForFixedUpdate();
            }
        }
        else{
            while(true){
                moveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                if(Input.GetKey(KeyCode.LeftShift)){
                    rigid.position += (tr.forward * moveInput.y + tr.right * moveInput.x) * Time.fixedDeltaTime * runSpeedPerSec;
                }
                else{
                    rigid.position += (tr.forward * moveInput.y + tr.right * moveInput.x) * Time.fixedDeltaTime * walkSpeedPerSec;
                }

                if(Input.GetMouseButton(0)){
                    // Mouse motion is smoothed: at a 0.02 s step each step moves lookInput 20%
                    // toward the raw axes.
                    lookInput = Vector2.Lerp(lookInput, new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")), Time.fixedDeltaTime * 10f);
                    angX -= lookInput.y * Time.fixedDeltaTime * 300f;
                    angY += lookInput.x * Time.fixedDeltaTime * 300f;
                    angX = Mathf.Clamp(angX, -70f, 70f);
                    // On desktop the transform angles are set directly, with no easing of the
                    // rotation.
                    tr.eulerAngles = new Vector3(angX, angY, 0f);
                }

                yield return new WaitForFixedUpdate();
            }        
        }
    }
}

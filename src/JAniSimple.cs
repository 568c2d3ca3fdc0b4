using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spins target by rotateBy degrees per second. moveBy and time are not read here.
/// </summary>
public class JAniSimple : MonoBehaviour{
    [SerializeField] Transform target;
    public Vector3 moveBy;
    public Vector3 rotateBy;
    public float time;

    IEnumerator Start(){
        while(true){
            target.rotation *= Quaternion.Euler(rotateBy * Time.deltaTime);

            yield return null;
        }
    }
}

using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager ins;

    private Transform tr;

    private void Awake()
    {
        ins = this;
        tr = transform;
    }

    // A returned object waits, inactive, under the pool root.
    public void ReturnObjToPoolAndSetParentToPoolRoot(Transform _tr)
    {
        _tr.gameObject.SetActive(false);
        _tr.SetParent(tr);
    }
}

using System;
using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public GameObject highlight;
    public UnityEvent e_onInteract = new UnityEvent();

    [HideInInspector] public bool isOnInteracting;
    [HideInInspector] public bool isHighlighted;
    [HideInInspector] public Transform tr;

    public event Func<bool> e_onInteractStart;

    protected virtual void Awake()
    {
        tr = transform;
    }

    // A start listener (a Container) decides, with its own toast; else refused while someone else uses it.
    public virtual void OnInteract(Controllable _ctrl)
    {
        if (e_onInteractStart != null ? !e_onInteractStart() : isOnInteracting) { return; }

        e_onInteract.Invoke();
    }

    public void Toggle(bool _isOn)
    {
        isHighlighted = _isOn;

        if (highlight)
        {
            highlight.SetActive(_isOn);
        }
    }
}

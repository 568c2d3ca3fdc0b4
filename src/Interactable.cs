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

    // Refused while someone else uses it, or when a listener says no.
    public virtual void OnInteract(Controllable _ctrl)
    {
        if (isOnInteracting) { return; }
        if (e_onInteractStart != null && !e_onInteractStart()) { return; }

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

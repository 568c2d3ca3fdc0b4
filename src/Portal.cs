using System.Collections.Generic;
using UnityEngine;

// The way to the stages it offers (listed by UiStageSelect).
public class Portal : MonoBehaviour
{
    public List<Stage> stages;
}

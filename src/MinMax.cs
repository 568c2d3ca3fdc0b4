using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

[System.Serializable]
public class MinMax{
    public float min;
    public float max;

    public MinMax(float _min, float _max){
        min = _min;
        max = _max;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class CooldownBar : MonoBehaviour {
    public Image bar;

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Fill equals value/maxValue; with the default 100, a value of 40 fills 40%.
    /// </summary>
    internal float value;
    internal float maxValue = 100f;

    // Update is called once per frame
    void Update ()
    {
        bar.fillAmount = this.value / maxValue;
    }
}

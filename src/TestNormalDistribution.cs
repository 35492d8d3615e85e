/*
 * A slider picks a distance from 0 to 200000, and the label shows the share of players beaten,
 * computed as InGameSaveMeState.Phi of the z-score.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class TestNormalDistribution : MonoBehaviour
{
    float _value;
    public float Average = 2500;
    public float Sigma = 1000;

	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    void OnGUI()
    {
        _value = GUILayout.HorizontalSlider(_value, 0f, 200000f, GUILayout.Width(200));
        GUILayout.Label("Distance:" + _value.ToString());

        // With the defaults, 3500 gives z = (3500 - 2500) / 1000 = 1.
        double z = (_value - Average) / Sigma;
        double p = InGameSaveMeState.Phi(z);
        GUILayout.Label(string.Format("您已超过全国{0:P}的玩家", p));
    }
}

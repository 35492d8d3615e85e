/*
 * Tries the animation framework on a TextMesh: a linear float tween from 0 to 50 over two seconds,
 * played once, writes each value as text, and GUI buttons start it through AnimManager or stop it.
 * TestMathfRepeatPingpong logs Mathf.Repeat and Mathf.PingPong over 0 to 2.8 to compare wrapping
 * with bouncing.
 */
using UnityEngine;
using Garlalor.Utils.Animation;

[RequireComponent(typeof(TextMesh))]
public class TestAnimFramework : MonoBehaviour
{
    FloatAnim _anim;

    private void Awake()
    {
        _anim = new FloatAnim(0, 50, 2.0f, AnimEaseType.Linear, AnimLoopType.Once);
        _anim.OnUpdate = delegate(float value)
        {
            GetComponent<TextMesh>().text = value.ToString();
        };
    }

    private void OnGUI()
    {
        if(GUILayout.Button("start"))
        {
            AutoMonoSingleton<AnimManager>.Instance.StartAnim(_anim, gameObject);
        }

        if(GUILayout.Button("stop"))
        {
            _anim.Stop();
        }
    }

    void TestMathfRepeatPingpong()
    {
        float[] values = new float[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f, 1.2f, 1.4f, 1.6f, 1.8f, 2.0f, 2.2f, 2.4f, 2.6f, 2.8f };
        string str = string.Empty;
        foreach (float value in values)
        {
            // Repeat wraps, so 1.2 gives about 0.2.
            str += Mathf.Repeat(value, 1.0f) + " | ";
        }

        Debug.Log(str);

        str = string.Empty;
        foreach (float value in values)
        {
            // PingPong reflects, so 1.2 gives about 0.8 and 2.0 gives 0.
            str += Mathf.PingPong(value, 1.0f) + " | ";
        }

        Debug.Log(str);
    }
}

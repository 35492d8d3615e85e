#define DEF_TESTSCALEANIM
#if DEF_TESTSCALEANIM
using UnityEngine;
using Garlalor.Utils.Animation;

public class TestScaleAnim : MonoBehaviour
{
    private Garlalor.Utils.Animation.SequentialAnim _anim;

    [SerializeField]
    private GameObject[] _stars;

    [SerializeField]
    private AudioClip[] _goldenclips;

    // Use this for initialization
    void Start()
    {
        _anim = new Garlalor.Utils.Animation.SequentialAnim();

        for (int index = 0; index < 3; index++)
        {
            Garlalor.Utils.Animation.SequentialAnim subAnim =
                new Garlalor.Utils.Animation.SequentialAnim();
            GameObject star = _stars[index];

            subAnim.AddKey(star.transform.LocalScaleTo(Vector3.one * 2.0f, 0.2f, Garlalor.Utils.Animation.AnimEaseType.SineEaseIn,
                Garlalor.Utils.Animation.AnimLoopType.Once));
            subAnim.AddKey(star.transform.LocalScaleTo(Vector3.one, 0.3f, Garlalor.Utils.Animation.AnimEaseType.Linear,
                Garlalor.Utils.Animation.AnimLoopType.Once));

            ParticleEmitter emitter = star.GetComponentInChildren<ParticleEmitter>();
            AudioClip clip = _goldenclips[index];
            subAnim.OnStart += () =>
            {
                emitter.gameObject.SetActive(true);
                audio.PlayClip(clip, false);
            };
            subAnim.OnStop += () =>
            {
                emitter.gameObject.SetActive(false);
            };

            _anim.AddKey(subAnim);
        }

        _anim.Start();
    }

    // Update is called once per frame
    void Update()
    {
        _anim.Update();
    }

    void OnGUI()
    {
        if (GUILayout.Button("scale")) {
            for (int i = 0; i < _stars.Length; i++) {
                _stars[i].transform.localScale = Vector3.zero;
            }
            _anim.Stop();
            _anim.Start();
        }

    }

}
#endif

using UnityEngine;
using Sydelio.Common;
using DG.Tweening;
using UniRx;
using Sydelio.Elnetec.Audio;
using Sydelio.Elnetec.Audio.Common;
using Sydelio.Enemy.SpineAnimation;

public class E9Seed : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

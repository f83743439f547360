using UnityEngine;
using Sydelio.Common;
using DG.Tweening;
using UniRx;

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

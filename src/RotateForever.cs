using UnityEngine;
using DG.Tweening;

public class RotateForever : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Turns clockwise ten full turns every 10 seconds at constant speed, looping without end.
        transform.DORotate(new Vector3(0f, 0f, -3600f), 10, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

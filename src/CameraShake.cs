/*
 * Moves the camera transform out to a random offset and back on each Shake call, as a small state
 * machine run from Update. Shake picks a target within shakeAmount of the position saved in
 * OnEnable. Update then lerps toward that target over shakeDuration and back over the same time
 * before going idle. A Shake call during a running shake is ignored.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;

    public float shakeDuration;

    public float shakeAmount = 0.7f;


    private int state = -1; //-1: idle, 0: go, 1: back
    private float cash;    
    private Vector3 originalPos;
    private Vector3 target;

    void Awake()
    {
        if (camTransform == null)
            camTransform = GetComponent(typeof(Transform)) as Transform;
    }


    void OnEnable()
    {
        originalPos = camTransform.localPosition;
        cash = shakeDuration*3;
    }

    private void Update()
    {
        switch (state)
        {
            case 0:
                camTransform.localPosition = Vector3.Lerp(originalPos, target, cash / shakeDuration);
                if (cash >= shakeDuration)
                {
                    state = 1;
                    // Resetting the timer makes the return phase start at t = 0 from the target.
                    cash = 0;
                }
                break;
            case 1:
                camTransform.localPosition = Vector3.Lerp(target, originalPos, cash / shakeDuration);
                if (cash >= shakeDuration)
                {
                    state = -1;
                }
                break;
            case -1:
                break;
        }
        // The timer advances after the checks, so a phase switches one frame after t reaches 1;
        // Lerp clamps t, so any overshoot has no effect.
        cash += Time.deltaTime;
    }

    [ContextMenu("Shake")]
    public void Shake()
    {
        if (state == -1)
        {
            target = originalPos + (Vector3)Random.insideUnitCircle * shakeAmount;
            target.z = originalPos.z;
            cash = 0;
            state = 0;
        }        
    }
}

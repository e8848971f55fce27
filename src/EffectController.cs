/*
 * A pooled visual effect. Show places and activates it, can set its text and play its particles,
 * and restarts a countdown of time seconds. FixedUpdate runs the countdown down and hides the
 * effect once it drops below zero.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using TMPro;
using RTLTMPro;

public class EffectController : MonoBehaviour, ObjectPoolInterface
{
    public float time = 3f;
    public ParticleSystem particle;
    public RTLTextMeshPro3D txt;
    float cash;
    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);

    }

    public void Show(Vector2 _pos)
    {
        gameObject.SetActive(true);
        particle.Play(true);
        transform.position = _pos;
        cash = time;
    }
    public void Show(Vector2 _pos,string _value)
    {
        txt.text = _value;
        gameObject.SetActive(true);
        // This overload allows a missing particle system, so text-only effects can use it.
        if(particle!=null)
            particle.Play(true);
        transform.position = _pos;
        cash = time;
    }

    private void FixedUpdate()
    {
        cash -= Time.fixedDeltaTime;
        if (cash < 0)
            Hide();
    }
}

/*
 * Gives hit feedback by swapping the body sprite's material to the damage material and back, and
 * sends the animator an Idle trigger. Both components must be on the same object.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour
{
    public Material _oriMaterial;
    public Material _damageMaterial;

    private SpriteRenderer _bodySpriteRenderer;
    private Animator _animator;

    private void Awake()
    {
        _bodySpriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    public void DamagedEffectStart()
    {
        _bodySpriteRenderer.material = _damageMaterial;
    }

    public void DamagedEffectEnd()
    {
        _bodySpriteRenderer.material = _oriMaterial;
    }

    public void SetIdle()
    {
        _animator.SetTrigger("Idle");
    }
}

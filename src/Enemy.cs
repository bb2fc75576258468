/*
 * Damageable enemy that tracks hit points, shows them in a fill image, pushes its rigidbody on
 * each hit and flashes red while alive. When hit points reach zero it waits for the body to
 * settle, then freezes it, enables the view trigger that Start disabled and turns off its damage
 * field.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Box))]
public class Enemy : MonoBehaviour, IDestroyable
{
    [Range(1.0f, 100.0f)] [SerializeField] private float hp = 100;
    [SerializeField] private UnityEngine.UI.Image hpView;

    private float maxHp;
    private DamageField damageField;
    private ViewField viewField;
    private Rigidbody m_rigidbody;

    private BlinkController blinkController;

    public bool Dead
    {
        get
        {
            return hp <= 0;
        }

    }

    protected void Start()
    {
        maxHp = hp;
        viewField = GetComponentInChildren<ViewField>();

        // The view trigger stays off while the enemy lives; MakeDeadBody turns it back on.
        if (viewField.Trigger.enabled)
        {
            viewField.Trigger.enabled = false;
        }

        damageField = GetComponentInChildren<DamageField>();
        m_rigidbody = GetComponent<Rigidbody>();

        blinkController = new BlinkController(this, GetComponent<MeshRenderer>());
    }

    public void GetDamage(float damage, Vector3 position)
    {
        // Hits on a dead enemy are ignored, so death handling starts only once.
        if (!Dead)
        {
            hp -= damage;
            UpdateHpView();
            // The force is the given position vector scaled by damage times ten, applied before
            // the death check.
            m_rigidbody.AddForce(position * damage * 10.0f);

            if (Dead)
            {
                StartCoroutine(MakeDeadBody());
            }
            else
            {
                blinkController.Blink();
            }

        }
    }

    private void UpdateHpView()
    {
        // Equals hp / maxHp: with maxHp 100 and hp 40 this is 40 / 1 * 0.01 = 0.4.
        hpView.fillAmount = (hp / (maxHp * 0.01f)) * 0.01f;
    }

    private IEnumerator MakeDeadBody()
    {

        // First waits until speed drops to the velocity gravity adds in one physics step, then
        // until the body sleeps, before making it kinematic.
        while ((Physics.gravity * Time.fixedDeltaTime).magnitude < m_rigidbody.velocity.magnitude)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitUntil(m_rigidbody.IsSleeping);
        m_rigidbody.isKinematic = true;
        viewField.Trigger.enabled = true;
        damageField.Deactivate();
    }

    private class BlinkController
    {
        private MeshRenderer m_meshRenderer;
        private MonoBehaviour m_monoBehaviour;
        private bool blinkNow = false;

        public BlinkController(MonoBehaviour monoBehaviour, MeshRenderer meshRenderer)
        {
            m_monoBehaviour = monoBehaviour;
            m_meshRenderer = meshRenderer;
        }

        public void Blink()
        {
            // A new blink is skipped while one runs, so the red color is never saved as the color
            // to restore.
            if (!blinkNow)
            {
                m_monoBehaviour.StartCoroutine(MakeBlink());
            }
        }

        private IEnumerator MakeBlink()
        {
            blinkNow = true;
            Color previousColor = m_meshRenderer.material.color;
            m_meshRenderer.material.color = Color.red;
            yield return new WaitForSeconds(0.5f);
            m_meshRenderer.material.color = previousColor;
            blinkNow = false;
        }
    }
}

/*
 * Floating combat text that rises at 1 unit per second, stays fully opaque for half a second, then
 * fades and destroys itself. Setup formats a damage number and SetupText shows any colored text.
 * Both rely on Awake having already cached the TextMeshPro.
 */
using TMPro;
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    private TextMeshPro textMesh;
    private float moveSpeed = 1f;
    private float disappearTimer;
    private Color textColor;

    private void Awake()
    {
        textMesh = GetComponent<TextMeshPro>();
    }

    public void Setup(float damageAmount, bool isCritical)
    {
        if (isCritical)
        {
            // Format "0" rounds to a whole number, so 12.6 shows as "13!".
            textMesh.SetText(damageAmount.ToString("0") + "!");
            textMesh.color = Color.yellow;
            transform.localScale = Vector3.one * 1.5f;
        }
        else
        {
            textMesh.SetText(damageAmount.ToString("0"));
            textMesh.color = Color.red;
            transform.localScale = Vector3.one;
        }

        // Cached so that Update can lower the alpha without touching the RGB values.
        textColor = textMesh.color;
        disappearTimer = 0.5f;
    }

    public void SetupText(string text, Color color)
    {
        textMesh.SetText(text);
        textMesh.color = color;
        transform.localScale = Vector3.one * 1.2f;
        
        textColor = textMesh.color;
        disappearTimer = 0.5f;
    }

    private void Update()
    {
        transform.position += new Vector3(0, moveSpeed) * Time.deltaTime;

        disappearTimer -= Time.deltaTime;
        if (disappearTimer < 0)
        {
            float disappearSpeed = 3f;
            // At 3 alpha per second, a fully opaque popup fades out in about 0.33 s, so it is gone
            // roughly 0.83 s after setup.
            textColor.a -= disappearSpeed * Time.deltaTime;
            textMesh.color = textColor;
            
            if (textColor.a < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}

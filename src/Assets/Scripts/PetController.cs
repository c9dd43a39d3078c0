using UnityEngine;

public class PetController : MonoBehaviour
{
    [Header("Referencias")]
    [SerializeField] private Transform visualParent;     // ¡Import! Tiene que ser el padre del sprite (petVisual)
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] public GameObject shadowBase;
    [SerializeField] public GameObject shadowOni;
    [SerializeField] public GameObject shadowKitsune;

    [Header("Movimiento (Perro Realista)")]
    public float moveSpeed = 4f;           // Velocidad de movimiento
    public float minDistance = 1.5f;       // Distancia mínima al player para caminar
    public float maxDistance = 3f;         // Si te alejas más que esto, camina hacia ti
    public float catchUpDistance = 5f;     // Si te alejas demasiado (5m), corre a alcanzarte

    [Header("Animación de Salto Procedural")]
    public float hopFrequency = 8f;        // Velocidad de los saltitos
    public float hopHeight = 0.3f;         // Altura de los saltitos

    [Header("Mejoras Porcentuales (Buffs)")]
    [Tooltip("Ejemplo: 10 = +10% de daño extra")]
    public float damagePercentBonus = 10f;
    [Tooltip("Ejemplo: 20 = +20% de velocidad de proyectil")]
    public float speedProjectilePercentBonus = 20f;
    [Tooltip("Ejemplo: 15 = +15% de vida máxima extra")]
    public float healthPercentBonus = 15f;

    // Variables internas
    private Transform player;
    private float originalVisualY;
    private float appliedDamageAmount;
    private float appliedHealthAmount;
    /// <summary>
    /// Stored as a fraction, so 20 becomes 0.2 added to the modifier.
    /// </summary>
    private float appliedSpeedModifier;
    private Vector2 targetPosition;
    private float restTimer;
    private bool isResting;

    public static PetController Instance;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // The duplicate's OnDestroy still runs, but it subtracts zeros because ApplyBuff never
            // ran on it.
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        if (PlayerController.Instance != null)
        {
            player = PlayerController.Instance.transform;
            // Buffs are applied once here. OnDestroy removes exactly the stored amounts.
            ApplyBuff();
        }

        GetNewTarget();

        if (visualParent != null)
        {
            originalVisualY = visualParent.localPosition.y;
        }
        else
        {
            Debug.LogError("Asigna el Visual Parent en el inspector!");
            enabled = false;
        }
    }

    void Update()
    {
        if (player == null || visualParent == null) return;

        // --- LÓGICA DE MOVIMIENTO (Original, Arcade) ---

        // Regla de seguridad: Si el jugador se aleja demasiado, corre hacia su posición.
        float distToPlayerNow = Vector2.Distance(transform.position, player.position);
        if (distToPlayerNow > catchUpDistance)
        {
            isResting = false;
            // Direction runs from player to pet, so the pet is pulled to minDistance on its own
            // side rather than past the player.
            Vector2 directionToPlayer = (transform.position - player.position).normalized;
            targetPosition = (Vector2)player.position + (directionToPlayer * minDistance);
        }

        // Regla original: Si el target se aleja demasiado, busca uno nuevo
        if (Vector2.Distance(targetPosition, player.position) > maxDistance)
        {
            // The catch-up target sits at minDistance, inside maxDistance, so this check leaves it
            // in place. Any target left behind by player movement is replaced.
            isResting = false;
            GetNewTarget();
        }

        // Lógica de descanso o movimiento
        if (isResting)
        {
            // Resting uses scaled time, so the pet stays put while the game is paused.
            restTimer -= Time.deltaTime;
            if (restTimer <= 0)
            {
                isResting = false;
                GetNewTarget();
            }
        }
        else
        {
            // Se mueve directamente, ignorando las físicas del suelo (como un fantasma arcade)
            transform.position = Vector2.MoveTowards(transform.position, targetPosition, moveSpeed * Time.deltaTime);

            // Detecta si llegó
            if (Vector2.Distance(transform.position, targetPosition) < 0.1f)
            {
                isResting = true;
                // Each pause at a target lasts between 1.5 and 3 seconds.
                restTimer = Random.Range(1.5f, 3f);
            }
        }

        // --- LÓGICA VISUAL PROCEDURAL REALISTA (SOLO VISUALES) ---
        if (!isResting)
        {
            // Animación de pasos mirando siempre a la bola/player
            if (targetPosition.x > transform.position.x) spriteRenderer.flipX = true;
            else if (targetPosition.x < transform.position.x) spriteRenderer.flipX = false;

            // The absolute sine only lifts the sprite, from 0 to hopHeight. At frequency 8, one
            // hop lasts about π/8 ≈ 0.39 s.
            float hopOffset = Mathf.Abs(Mathf.Sin(Time.time * hopFrequency)) * hopHeight;
            visualParent.localPosition = new Vector3(
                visualParent.localPosition.x,
                originalVisualY + hopOffset,
                visualParent.localPosition.z
            );
        }
        else
        {
            // Reposo total
            visualParent.localPosition = new Vector3(visualParent.localPosition.x, originalVisualY, visualParent.localPosition.z);
        }
    }

    void GetNewTarget()
    {
        Vector2 randomDir = Random.insideUnitCircle.normalized;
        // The target lands in a ring between minDistance and maxDistance around the player.
        float randDist = Random.Range(minDistance, maxDistance);
        targetPosition = (Vector2)player.position + (randomDir * randDist);
    }

    void ApplyBuff()
    {
        PlayerController player = PlayerController.Instance;

        // 1. Daño (Buff Directo, sin depender de levels)
        appliedDamageAmount = player.damage * (damagePercentBonus / 100f);
        // For example, 20 damage with a 10% bonus adds 2, giving 22.
        player.damage += appliedDamageAmount;

        // 2. Velocidad de Proyectil
        appliedSpeedModifier = speedProjectilePercentBonus / 100f;
        player.projectileSpeedModifier += appliedSpeedModifier;

        // 3. Salud Máxima
        appliedHealthAmount = player.playerMaxHealth * (healthPercentBonus / 100f);
        player.playerMaxHealth += appliedHealthAmount;
        // Current health gains the same flat amount, so the pet heals by exactly what it adds to
        // the max.
        player.playerHealth += appliedHealthAmount;
        if (UIController.Instance != null) UIController.Instance.UpdatePlayerHealth();
    }

    void OnDestroy()
    {
        if (PlayerController.Instance != null)
        {
            PlayerController player = PlayerController.Instance;

            // Restamos los valores aplicados
            player.damage -= appliedDamageAmount;
            player.projectileSpeedModifier -= appliedSpeedModifier;
            player.playerMaxHealth -= appliedHealthAmount;

            // Clamp the health that was raised in ApplyBuff back under the reduced max.
            if (player.playerHealth > player.playerMaxHealth)
            {
                player.playerHealth = player.playerMaxHealth;
            }

            if (UIController.Instance != null)
            {
                UIController.Instance.UpdatePlayerHealth();
            }
        }
    }
}

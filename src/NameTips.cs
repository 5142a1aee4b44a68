/*
 * Shows the health of the enemy under the crosshair. Each frame EnemyCheck sphere-casts forward
 * from the main camera against the enemy layers and keeps the hit only if nothing on any other
 * layer blocks the line to it; Update then shows that target's health or hides the label.
 */
using UnityEngine;
using vp_FPSExample;
using UnityEngine.UI;

public class NameTips : MonoBehaviour {
    public Text nameLable;

    protected Camera m_PlayerCamera = null;
    public LayerMask enemyMask = 0x02000000; 
    public float AssistedTargetingRadius = 1f;
    protected vp_PlayerEventHandler Player;
    protected bool m_Interacting = false;
    protected Transform m_CurrentTrackedEnemy = null;

    protected void Awake()
    {
        if (!nameLable)
        {
            nameLable = GetComponent<Text>();
        }
        nameLable.enabled = false;
    }

    public void Start() 
    {
        m_PlayerCamera = Camera.main;
        // Requires an object tagged Player that has a vp_PlayerEventHandler.
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_PlayerEventHandler>();
    }

    protected void Update()
    {
        EnemyCheck();
        
        if (m_CurrentTrackedEnemy != null)
        {
            nameLable.enabled = true;
            Health health = m_CurrentTrackedEnemy.GetComponent<Health>();
            // The "##" format prints a whole number, so 57.6 shows as 58, and prints nothing for
            // 0.
            nameLable.text = string.Format("HP: {0:##}%", health.GetHealth());
        }
        else
        {
            nameLable.enabled = false;
        }
    }

    protected void EnemyCheck()
    {
        // Returning early keeps the previous target, so the label keeps updating for it while the
        // player interacts or is dead.
        if(m_Interacting || Player.Dead.Active)
            return;

        Transform rayResultTransform = null;
        RaycastHit hit;
        if (Physics.SphereCast(m_PlayerCamera.transform.position, AssistedTargetingRadius, m_PlayerCamera.transform.forward, out hit, float.PositiveInfinity, enemyMask))
        {
            rayResultTransform = hit.collider.transform; 
        }

        if (rayResultTransform != null)
        {
            // Enemy layers and layer 27 are left out of the mask, so only another layer can block
            // the line; any hit means no clear view, and the target is cleared.
            m_CurrentTrackedEnemy = Physics.Linecast(m_PlayerCamera.transform.position, rayResultTransform.position, ~(enemyMask | (1 << 27))) ? null : rayResultTransform;
        }
        else
        {
            m_CurrentTrackedEnemy = null;
        }
    }
}

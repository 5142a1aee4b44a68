/*
 * While enabled, spawns a copy of the money template for each enemy-death event and hands it the
 * dead enemy's transform. Each copy goes under the template's parent at the template's scale.
 */
using UnityEngine;

public class UIMoneyCollect : MonoBehaviour
{
    public GameObject moneyTemplate;

    public void OnEnable()
    {
        vp_GlobalEvent<Transform>.Register("EnemyDeath", OnEnemyDeath);
    }

    void OnEnemyDeath(Transform enemy)
    {
        if (moneyTemplate)
        {
            GameObject go = Instantiate(moneyTemplate);
            // SetOriginT is reached by message, before the copy is reparented.
            go.SendMessage("SetOriginT", enemy);
            go.transform.SetParent(moneyTemplate.transform.parent);
            go.transform.localScale = moneyTemplate.transform.localScale;
        }
    }

    public void OnDisable()
    {
        vp_GlobalEvent<Transform>.Unregister("EnemyDeath", OnEnemyDeath);
    }
}

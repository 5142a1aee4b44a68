/*
 * Shows a shotgun hit as bulletNum copies of the first child, scattered and resized at random each
 * time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShotGunHitParticle : MonoBehaviour
{
    private Transform _targetCreateObj;
    public float offsetMaxPositionX = 0.4f;
    public float offsetMaxPositionY = 0.4f;
    public int bulletNum = 5;

    private List<Transform> _bulletHitParticleList = new List<Transform>();

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // Clones are added after the template, so child 0 stays the template on later enables.
        _targetCreateObj = transform.GetChild(0).transform;

        // Each enable replaces the clones of the last one, so a reused object holds bulletNum.
        foreach (Transform old in _bulletHitParticleList)
        {
            Destroy(old.gameObject);
        }
        _bulletHitParticleList.Clear();
        for (int i = 0; i < bulletNum; i++)
        {
            // Offsets fall within plus or minus the maximum on each axis, for example -0.4 to 0.4,
            // and scale falls between 1 and 1.5.
            float offsetX = Random.Range(-offsetMaxPositionX, offsetMaxPositionX);
            float offsetY = Random.Range(-offsetMaxPositionY, offsetMaxPositionY);
            float size = Random.Range(1f, 1.5f);

            Transform t = Instantiate(_targetCreateObj);
            // Each clone is parented here, so it is destroyed with this object.
            t.transform.parent = transform;
            t.gameObject.SetActive(true);
            t.transform.localScale = Vector3.one * size;
            t.transform.localEulerAngles = Vector3.zero;
            t.transform.localPosition = new Vector3(offsetX, offsetY,0);
            _bulletHitParticleList.Add(t);
        }
    }

    void Update()
    {
    }
}

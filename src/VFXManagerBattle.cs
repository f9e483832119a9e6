/*
 * Turns EventBus events into visual effects: an onGooooseDeath event spawns an explosion at the
 * reported position and shows a canvas that stays hidden from Awake onward, and a bullet destroy
 * event spawns a separate explosion at its position.
 */
using UnityEngine;
public class VFXManagerBattle : MonoBehaviour
{
    [SerializeField] private GameObject tankBulletExplosion;
    [SerializeField] private GameObject goooseExplosion;
    [SerializeField] private GameObject canvas;

    void Awake()
    {
        canvas.SetActive(false);
    }

    private void OnEnable()
    {
        EventBus.onGooooseDeath += GooooseDeath;
        EventBus.onBulletTankDestroy += TankBulletExplosion;
    }

    private void OnDisable()
    {
        EventBus.onGooooseDeath -= GooooseDeath;
        EventBus.onBulletTankDestroy -= TankBulletExplosion;
    }

    private void GooooseDeath(Vector3 position)
    {
        if (goooseExplosion != null)
        {
            Instantiate(goooseExplosion, position, Quaternion.identity);
        }
        // The canvas is shown even when no explosion prefab is assigned.
        canvas.SetActive(true);
    }

    private void TankBulletExplosion(Vector3 position)
    {
        if (tankBulletExplosion != null)
        {
            Instantiate(tankBulletExplosion, position, Quaternion.identity);
        }
    }
}

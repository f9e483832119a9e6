/*
 * Highlights the monitor and shows its help canvas while the pointer is over it, except during a
 * pause. At start it hides the upgrade canvas, the highlight and the help canvas. Laboratory's
 * raycast opens the upgrade canvas on click.
 */
using UnityEngine;

public class MonitorSelected : MonoBehaviour
{
    [SerializeField] GameObject monitorSelectedVisual;
    [SerializeField] Canvas upgradeCanvas;
    [SerializeField] GameObject helpCanvas;

    private Camera cam;
    private void Start()
    {
        cam = Camera.main;
        
        upgradeCanvas.gameObject.SetActive(false);

        monitorSelectedVisual.gameObject.SetActive(false);
        helpCanvas.gameObject.SetActive(false);
    }
    void Update()
    {
    }
    void ClickHandle()
    {
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            GameObject clickedObject = hit.collider.gameObject;

            if (clickedObject.TryGetComponent<MonitorSelected>(out MonitorSelected monitorSelected))
            {
                Debug.Log($"MonitorSelected {monitorSelected.gameObject.name}");
                upgradeCanvas.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// OnMouseEnter and OnMouseExit are Unity callbacks that fire only when this object has a
    /// collider the mouse can hit.
    /// </summary>
    private void OnMouseEnter()
    {
        if (GameManager.Instance.isGamePause) return;

        monitorSelectedVisual.gameObject.SetActive(true);
        helpCanvas.gameObject.SetActive(true);

    }
    private void OnMouseExit()
    {
        if (GameManager.Instance.isGamePause) return;

        monitorSelectedVisual.gameObject.SetActive(false);
        helpCanvas.gameObject.SetActive(false);
    }
}

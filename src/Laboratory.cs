/*
 * Routes left clicks in the laboratory to the goose, the monitor or the DNA storage. It raycasts
 * from the main camera and checks which of their components the hit collider carries. The goose
 * and the storage open their canvas and then load another build scene, while the monitor only
 * opens the upgrade canvas. Clicks are ignored during a pause and while the goose canvas is
 * already open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class Laboratory : MonoBehaviour
{
    [Header("Gooose")]
    [SerializeField] private Canvas GoooseCanvas;
    
    [Header("Monitor")]
    [SerializeField] private Canvas upgradeCanvas;

    [Header("DNA storage")]
    [SerializeField] GameObject DNASceneCanvas;
    [SerializeField] GameObject miniDNAPrefab;
    [SerializeField] int miniDNACount;
    [SerializeField] Dictionary<int, GameObject> miniDNAAvailable = new Dictionary<int, GameObject>();
    [SerializeField] Transform[] miniDNASpawnPositions;

    private Camera cam;
    void Start()
    {
        cam = Camera.main;
        GoooseCanvas.gameObject.SetActive(false);
        DNASceneCanvas.gameObject.SetActive(false);
        upgradeCanvas.gameObject.SetActive(false);
    }
    void Update()
    {
        if (GameManager.Instance.isGamePause) return;

        if (Input.GetMouseButtonDown(0))
        {
            // Once the goose canvas is active, further clicks do nothing until something hides it.
            if (GoooseCanvas.gameObject.activeInHierarchy) return;

            ClickHandle();
        }
    }
    void ClickHandle()
    {
        if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            GameObject clickedObject = hit.collider.gameObject;

            if (clickedObject.TryGetComponent<GoooseSelected>(out GoooseSelected gooose))
            {
                Debug.Log($"GoooseSelected {gooose.gameObject.name}");
                GoooseCanvas.gameObject.SetActive(true);
                // LoadScene takes effect after this frame, so the checks below still run for the
                // same hit.
                SceneManager.LoadScene(2);
            }

            if (clickedObject.TryGetComponent<MonitorSelected>(out MonitorSelected monitorSelected))
            {
                Debug.Log($"GoooseSelected {monitorSelected.gameObject.name}");
                upgradeCanvas.gameObject.SetActive(true);
            }

            if (clickedObject.TryGetComponent<DNAStorageSelected>(out DNAStorageSelected storage))
            {
                Debug.Log($"GoooseSelected {storage.gameObject.name}");
                DNASceneCanvas.gameObject.SetActive(true);
                SceneManager.LoadScene(1);
            }
        }
    }
}

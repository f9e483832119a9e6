/*
 * Highlights a DNA storage object while the pointer is over it, and hides its scene canvas,
 * highlight and help canvas at start. Hover is driven by Unity's OnMouseEnter and OnMouseExit,
 * which need a collider on this object. Both callbacks are ignored while GameManager reports a
 * pause. Laboratory, which raycasts for this component, opens the scene canvas on click.
 */
using System.Collections.Generic;
using UnityEngine;

public class DNAStorageSelected : MonoBehaviour
{
    [SerializeField] GameObject DNASceneCanvas;
    [SerializeField] GameObject storageSelectedVisual;
    [SerializeField] GameObject helpCanvas;

    [SerializeField] GameObject miniDNAPrefab;
    [SerializeField] int miniDNACount;
    [SerializeField] Dictionary<int, GameObject> miniDNAAvailable = new Dictionary<int, GameObject>();
    [SerializeField] Transform[] miniDNASpawnPositions;

    private Camera cam;
    /// <summary>
    /// Runs once before the first frame, so all three objects start hidden whatever their state in
    /// the scene.
    /// </summary>
    private void Start()
    {
        cam = Camera.main;
        storageSelectedVisual.gameObject.SetActive(false);
        DNASceneCanvas.gameObject.SetActive(false);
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

            if (clickedObject.TryGetComponent<DNAStorageSelected>(out DNAStorageSelected storage))
            {
                Debug.Log($"DNAStorageSelected {storage.gameObject.name}");
                DNASceneCanvas.gameObject.SetActive(true);
            }
        }
    }

    private void OnMouseEnter()
    {
        if (GameManager.Instance.isGamePause) return;
        
        storageSelectedVisual.gameObject.SetActive(true);
        helpCanvas.gameObject.SetActive(true);
    }
    private void OnMouseExit()
    {
        if (GameManager.Instance.isGamePause) return;
        
        storageSelectedVisual.gameObject.SetActive(false);
        helpCanvas.gameObject.SetActive(false);
    }
}

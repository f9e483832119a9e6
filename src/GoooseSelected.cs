/*
 * Shows a highlight and a help canvas while the pointer is over the goose and hides them when it
 * leaves, except while GameManager reports a pause. Start also hides the goose canvas, which
 * Laboratory opens when its raycast finds this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoooseSelected : MonoBehaviour
{
    [SerializeField] GameObject selectedVisual;
    [SerializeField] Canvas GoooseCanvas;
    [SerializeField] GameObject helpCanvas;
    private Camera cam;
    private void Start()
    {
        cam = Camera.main;
        
        GoooseCanvas.gameObject.SetActive(false);
        selectedVisual.gameObject.SetActive(false);
        helpCanvas.gameObject.SetActive(false);
    }
    void Update()
    {
    }
    
    private void OnMouseEnter()
    {
        if (GameManager.Instance.isGamePause) return;
        
        selectedVisual.gameObject.SetActive(true);
        helpCanvas.gameObject.SetActive(true);
    }
    private void OnMouseExit()
    {
        if (GameManager.Instance.isGamePause) return;
        
        selectedVisual.gameObject.SetActive(false);
        helpCanvas.gameObject.SetActive(false);
    }
}

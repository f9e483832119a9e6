/*
 * Spins a nucleotide shown in the lower box and shows the coloured model that matches its type.
 * Hovering plays the hover sound through the event bus and shows the selection visual; unlike the
 * laboratory objects, this has no pause check.
 */
using UnityEngine;

public class LowerBoxNucleotide : MonoBehaviour
{
    [SerializeField] float rotationSpeed = 20f;
    [SerializeField] float rotationSpeedX = 50f;
    [SerializeField] float rotationSpeedZ = 50f;
    public Nucleotide.NucleotideType nType;
    [SerializeField] GameObject _blueVisual;
    [SerializeField] GameObject _redVisual;
    [SerializeField] GameObject _greenVisual;
    [SerializeField] GameObject selectedVisual;

    void Update()
    {
        // Rotates about X and Z at degrees per second scaled by frame time, and leaves Y alone.
        transform.Rotate(rotationSpeedX * Time.deltaTime, 0f, rotationSpeedZ * Time.deltaTime);
    }
    public void UpdateVisual(Nucleotide.NucleotideType nucleotideType)
    {
        nType = nucleotideType;

        Debug.Log($"UpdateVisual(NucleotideType nucleotideType) {nucleotideType}");

        // All three models are hidden first, so an object whose type changes never shows two
        // colours at once.
        _blueVisual.gameObject.SetActive(false);
        _redVisual.gameObject.SetActive(false);
        _greenVisual.gameObject.SetActive(false);

        // Only Red, Blue and Green have a model. Broken, Golden and Empty leave all three hidden
        // but are still stored in nType.
        if (nucleotideType == Nucleotide.NucleotideType.Red)
        {
            Debug.Log("UpdateVisual(NucleotideType nucleotideType)");
            _redVisual.gameObject.SetActive(true);
        }
        if (nucleotideType == Nucleotide.NucleotideType.Blue)
        {
            Debug.Log("UpdateVisual(NucleotideType nucleotideType)");
            _blueVisual.gameObject.SetActive(true);
        }
        if (nucleotideType == Nucleotide.NucleotideType.Green)
        {
            Debug.Log("UpdateVisual(NucleotideType nucleotideType)");
            _greenVisual.gameObject.SetActive(true);
        }
    }
    private void OnMouseEnter()
    {
        EventBus.onMouseEnterNucleotideSound?.Invoke();
        Debug.Log($"Наведён курсор на объект: {gameObject.name}");
        selectedVisual.gameObject.SetActive(true);
    }

    private void OnMouseExit()
    {
        Debug.Log($"Курсор ушёл с объекта: {gameObject.name}");
        selectedVisual.gameObject.SetActive(false);
    }
}

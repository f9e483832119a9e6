/*
 * A clickable nucleotide with an ID, a type and hit points. Once HP drops to zero or below, Update
 * removes it and announces its ID, type and position through the event bus. Hovering plays a sound
 * and shows its selection visual.
 */
using UnityEngine;

public class Nucleotide : MonoBehaviour
{
    public enum NucleotideType
    {
        Red,
        Green,
        Blue,
        Broken,
        Golden,
        Empty,
    }
    public int ID;
    public NucleotideType nType;
    public float HP = 2;
    public GameObject selectedVisual;

    void Start()
    {
        selectedVisual.gameObject.SetActive(false);
    }
    public string GetClickedObjectName()
    {
        return gameObject.name;
    }
    public void SetID(int id)
    {
        ID = id;
    }
    void Update()
    {
        if (HP <= 0)
        {
            DeleteThisNucleotide();
        }
    }
    public void DeleteThisNucleotide()
    {
        // Both events fire before Destroy, and RandomSoundPlayer plays a pop in reply to the
        // first.
        EventBus.onNucleotideDestroy?.Invoke(ID, nType);
        EventBus.onNucleotideDestroyVFX?.Invoke(transform.position, nType);

        Debug.Log($"nukleotide {ID}, type {nType} deleted");
        Destroy(gameObject);
    }
    private void OnMouseEnter()
    {
        EventBus.onMouseEnterNucleotideSound?.Invoke();
        selectedVisual.gameObject.SetActive(true);
    }
    private void OnMouseExit()
    {
        selectedVisual.gameObject.SetActive(false);
    }
}

/*
 * Collects nucleotides in a box. Each onNucleotideGetOut event spawns the lower-box prefab at the
 * next free slot, parents it here and sets its colour visual. Subscribing in OnEnable and
 * unsubscribing in OnDisable keeps events from reaching a disabled box.
 */
using System.Collections.Generic;
using UnityEngine;

public class LowerBox : MonoBehaviour
{
    [SerializeField]
    private GameObject _loverBoxNukleotide;
    public Transform[] positions;
    private List<GameObject> nucleotidesList = new List<GameObject>();

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GetNucleotide();
            return;
        }
    }
    void SetNextNucleotide(Nucleotide.NucleotideType nucleotideType)
    {
        // The slot index is the number of nucleotides already spawned, so the box holds at most
        // positions.Length of them.
        GameObject nucleotideInBox = Instantiate(_loverBoxNukleotide, positions[nucleotidesList.Count].position, Quaternion.identity, transform);
        nucleotidesList.Add(nucleotideInBox);
        nucleotideInBox.GetComponent<LowerBoxNucleotide>().UpdateVisual(nucleotideType);
    }
    void GetNucleotide()
    {
    }
    void ChangeVisual(GameObject go, Nucleotide.NucleotideType type)
    {

    }
    private void OnEnable()
    {
        EventBus.onNucleotideGetOut += SetNextNucleotide;
    }
    private void OnDisable()
    {
        EventBus.onNucleotideGetOut -= SetNextNucleotide;
    }
}

/*
 * Builds a line of randomly chosen nucleotide objects as children of this object, then spins it
 * and slides it with player input. The player can cut units with a laser while the mouse is held,
 * or take them whole with E. Each cut comes back through EventBus.onNucleotideDestroy into
 * DeleteNucleotide, which compares the nearest surviving neighbours: a type match closes the gap
 * with tweens and may restore stability and a cut, while a mismatch costs stability and possibly a
 * cut. Units taken with E collect in a lower box, and five of one type are cleared from it. When
 * the cut count reaches zero, or Q is pressed, the line scatters and only Escape still works.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using TMPro;

public class DNA : MonoBehaviour
{
    [SerializeField] GameSettingsSO gameSettingsSO;
    /// <summary>
    /// Pool of the five nucleotide prefabs, weighted by the settings asset; each spawned unit is
    /// one draw from it.
    /// </summary>
    WeightedRandomSelector<GameObject> selector = new WeightedRandomSelector<GameObject>();

    /// <summary>
    /// While true, Update handles only Escape; SetPause flips it.
    /// </summary>
    [SerializeField] bool isPause;

    #region Nucleotide
    Camera cam;
    GameObject currentHoveredObject;

    [Header("NUCLEOTIDE")]
    [Space(10)]
    [SerializeField] GameObject _redNukleotide;
    [SerializeField] GameObject _blueNukleotide;
    [SerializeField] GameObject _greenNukleotide;
    [SerializeField] GameObject _goldenNukleotide;
    [SerializeField] GameObject _brokenNukleotide;
    #endregion

    #region DNA
    [Header("DNA")]
    [Space(10)]
    [SerializeField] bool isDNABroken;
    [SerializeField] int dnaLenght;
    [SerializeField] float dnaPurity;
    [SerializeField] float baseNucleotideDistance = 1f;
    [SerializeField] float dnaStability = 100f;
    float moveDNA;

    /// <summary>
    /// Cuts left before the line falls apart. It is regained on a matching join across a wide gap,
    /// lost on a narrow mismatch, and shown as the fill bar.
    /// </summary>
    [SerializeField] int cutsCountCurrent;
    /// <summary>
    /// Strength of the shake played after each join; good joins lower it by the settings step down
    /// to 0, and narrow mismatches raise it up to 2.
    /// </summary>
    [SerializeField] float shakePower;

    [Header("move DNA")]
    [Space(5)]
    public float minMoveZ = -5f;
    public float maxMoveZ = 5f;

    [Space(5)]
    [SerializeField] int brokenNucleotideCount;

    [SerializeField] float dnaMoveSpeed;
    [SerializeField] float dnaRotationSpeed;
    [Space(5)]
    [SerializeField] float shiftSpeed = 5f;
    [SerializeField] int cutsCountMax = 3;
    Vector3 targetDirection;
    bool isRotating;

    /// <summary>
    /// Maps spawn index to unit. Keys are never renumbered after a removal, so gaps show up as
    /// missing keys and the neighbour searches step over them; units are moved by tween instead.
    /// </summary>
    Dictionary<int, GameObject> _dnaSequence = new Dictionary<int, GameObject>();
    List<GameObject> _dnaFinalSequence = new List<GameObject>();

    [SerializeField] GameObject laser;
    #endregion

    #region Canvas
    [Header("CANVAS")]
    [Space(10)]
    [SerializeField] Canvas gameplayUICanvas;
    [SerializeField] Image fillImage;
    public int maxValue;
    #endregion

    #region Laser
    [Header("LASER")]
    [Space(10)]
    [SerializeField] float rotationSpeedLaser = 5f;
    [SerializeField] bool smoothRotation = true;
    #endregion

    #region End Scene
    public float fillDuration = 1f;
    private Tween currentTween;
    [SerializeField] GameObject endSceneCanvas;
    [SerializeField] TextMeshProUGUI purityText;
    [SerializeField] TextMeshProUGUI stabilityText;
    [SerializeField] TextMeshProUGUI brokenCounText;
    [SerializeField] TextMeshProUGUI mutagenCountText;
    [SerializeField] TextMeshProUGUI redCountText;
    [SerializeField] TextMeshProUGUI blueCountText;
    [SerializeField] TextMeshProUGUI greenCountText;
    [SerializeField] TextMeshProUGUI goldenCountText;
    #endregion

    #region Lower Box
    [Header("LOWER BOX")]
    public Transform[] positions;
    [SerializeField] GameObject _loverBoxNukleotide;
    List<GameObject> nucleotidesLowerBoxList = new List<GameObject>();
    int _lowerBoxCapacity = 7;
    int currentLowerBoxCount = 0;
    /// <summary>
    /// Empty means any type may start a set; once a type is set, only that type is accepted until
    /// five have been collected.
    /// </summary>
    Nucleotide.NucleotideType currentLowerBoxType = Nucleotide.NucleotideType.Empty;
    #endregion

    /// <summary>
    /// Order matters here: the selector is filled before CreateDNASequence draws from it, and the
    /// laser is found and hidden before any Update can show it. cutsCountCurrent and shakePower
    /// start from the settings asset, not from the inspector values.
    /// </summary>
    private void Start()
    {
        isPause = false;

        endSceneCanvas.gameObject.SetActive(false);
        cutsCountCurrent = gameSettingsSO.cutsCountMax;
        shakePower = gameSettingsSO.shakePower;

        isDNABroken = false;
        selector.AddItem(_redNukleotide, gameSettingsSO.redNucleotideWeight);
        selector.AddItem(_blueNukleotide, gameSettingsSO.blueNucleotideWeight);
        selector.AddItem(_greenNukleotide, gameSettingsSO.greenNucleotideWeight);
        selector.AddItem(_brokenNukleotide, gameSettingsSO.broikenNucleotideWeight);
        selector.AddItem(_goldenNukleotide, gameSettingsSO.goldenNucleotideWeight);

        // Finds the first Laser component in the scene and keeps its GameObject; it stays hidden
        // until the mouse is held over a unit.
        laser = FindFirstObjectByType<Laser>().gameObject;
        laser.gameObject.SetActive(false);

        cam = Camera.main;
        CreateDNASequence();

        UpdateCanvasVisual();
    }

    private void Update()
    {
        // Escape is read before the pause check, so the game can be unpaused. Everything else
        // waits while paused or after the line is destroyed.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetPause();
        }

        if(isPause) return;

        if (!isDNABroken)
        {
            RotateDNA();
            MoveDNA();
            HandleLaser();

            if (Input.GetKeyDown(KeyCode.E)) HandleRemoveNucleotide();            
            if (Input.GetKeyDown(KeyCode.Q)) DestroyDNA();
        }
    }

    #region DNA
    /// <summary>
    /// Unit i sits i * baseNucleotideDistance along world z from this object and is turned i * 20
    /// degrees about z on top of the parent's rotation, so 18 units make one full turn. For
    /// example, with distance 1, unit 9 is at z +9 and turned 180 degrees.
    /// </summary>
    void CreateDNASequence()
    {
        Vector3 startPosition = transform.position;
        Quaternion startRotation = transform.rotation;

        for (int i = 0; i < dnaLenght; i++)
        {
            //позиция и вращение нуклеотида
            Vector3 position = startPosition + new Vector3(0, 0, i * baseNucleotideDistance);
            float rotationZ = i * 20f;
            Quaternion visibleRotation = Quaternion.Euler(0, 0, rotationZ);
            Quaternion spawnRotation = startRotation * visibleRotation;

            //случайны нуклеотид
            GameObject nucleotidePrefab = selector.GetRandomItem();

            // Broken units are tallied from the drawn prefab's type, so the broken counter starts
            // out matching the line.
            if(nucleotidePrefab.GetComponent<Nucleotide>().nType == Nucleotide.NucleotideType.Broken)
            {
                brokenNucleotideCount++;
            }

            nucleotidePrefab.gameObject.GetComponent<Nucleotide>().SetID(i);



            //спавн нуклеотида
            GameObject nucleotide = Instantiate(nucleotidePrefab, position, spawnRotation, transform);
            // The instance gets ID i, the same number that is its key in _dnaSequence.
            nucleotide.GetComponent<Nucleotide>().SetID(i);
            _dnaSequence[i] = nucleotide;
        }

        // Lowers the lower bound by the last unit's world z minus 15. For example, minMoveZ -5
        // with the last unit at z 40 gives -5 - 25 = -30. This needs dnaLenght of at least 1,
        // because key dnaLenght - 1 must exist.
        minMoveZ -= _dnaSequence[dnaLenght - 1].transform.position.z - 15;
    }

    /// <summary>
    /// While the left button is held, the hovered unit is aimed at and drained every frame. On
    /// release the aim is cleared and the laser hidden, whatever was hovered.
    /// </summary>
    void HandleLaser()
    {
        if (Input.GetMouseButton(0))
        {
            UpdateHoveredObject();
        }

        if (Input.GetMouseButtonUp(0))
        {
            targetDirection = Vector3.zero;

            laser.gameObject.SetActive(false);
            currentHoveredObject = null;
        }
    }

    /// <summary>
    /// Takes the unit under the cursor whole. Broken units only fire the boop event and stay in
    /// place. A unit whose type differs from the current set is ignored without a sound. Otherwise
    /// its HP drops by 100 and a box item is spawned.
    /// </summary>
    void HandleRemoveNucleotide()
    {
        // Пример получения нажатого объекта через Raycast
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.TryGetComponent<Nucleotide>(out Nucleotide nucleotide))
            {
                if(nucleotide.nType == Nucleotide.NucleotideType.Broken)
                {
                    EventBus.onBoopSound?.Invoke();
                    return;
                }

                if (currentLowerBoxType == Nucleotide.NucleotideType.Empty || nucleotide.nType == currentLowerBoxType)
                {
                    currentLowerBoxType = nucleotide.nType;
                    nucleotide.HP -= 100;//удаление нуклеотида

                    //спавн нуклеотида
                    GameObject nucleotideSpawn = Instantiate(_loverBoxNukleotide, positions[nucleotidesLowerBoxList.Count].position, Quaternion.identity);
                    // The slot was chosen by the list count before this unit was added, so the
                    // five items of a set fill positions 0 to 4.
                    nucleotideSpawn.GetComponent<LowerBoxNucleotide>().UpdateVisual(nucleotide.nType);

                    //добавление в список
                    nucleotidesLowerBoxList.Add(nucleotideSpawn);
                    currentLowerBoxCount++;

                    // On the fifth item the box empties: every item is destroyed, a red, blue or
                    // green set grants one unit of that resource, and the type goes back to Empty
                    // so any type can start the next set.
                    if (currentLowerBoxCount >= 5)
                    {
                        currentLowerBoxCount = 0;

                        //удаление
                        foreach (var item in nucleotidesLowerBoxList)
                        {
                            Destroy(item);
                        }

                        if(currentLowerBoxType == Nucleotide.NucleotideType.Red)
                        {
                            GameManager.Instance.ReceiveResources(1, 0, 0, 0, 0);
                            Debug.Log("ReceiveResources NucleotideType.Red");
                        }
                        if (currentLowerBoxType == Nucleotide.NucleotideType.Blue)
                        {
                            GameManager.Instance.ReceiveResources(0, 1, 0, 0, 0);
                            Debug.Log("ReceiveResources NucleotideType.Blue");
                        }
                        if (currentLowerBoxType == Nucleotide.NucleotideType.Green)
                        {
                            GameManager.Instance.ReceiveResources(0, 0, 1, 0, 0);
                            Debug.Log("ReceiveResources NucleotideType.Green");
                        }

                        currentLowerBoxType = Nucleotide.NucleotideType.Empty;
                        nucleotidesLowerBoxList.Clear();
                    }

                    Debug.Log(nucleotide);
                }
            }
        }
    }

    /// <summary>
    /// Counts box items of the given type and hands off to CombineNucleotide once there are five or
    /// more.
    /// </summary>
    void CheckLowerBoxNucleotides(Nucleotide.NucleotideType nType)
    {
        int nucleotideCount = 0;

        foreach (var item in nucleotidesLowerBoxList)
        {
            if(item.GetComponent<LowerBoxNucleotide>().nType == nType)
            {
                nucleotideCount++;
            }
        }

        if (nucleotideCount >= 5)
        {
            CombineNucleotide(nType);
        }
    }

    void CombineNucleotide(Nucleotide.NucleotideType nType)
    {
        for (int i = 0, j = 0; j < nucleotidesLowerBoxList.Count && i < 6; i++, j++)
        {
            var item = nucleotidesLowerBoxList[j];
            nucleotidesLowerBoxList.RemoveAt(j);
            Destroy(item);
        }

        currentLowerBoxType = Nucleotide.NucleotideType.Empty;
    }

    /// <summary>
    /// Runs each frame the button is held. On a unit hit it aims the laser at the exact hit point
    /// and drains that unit's HP by the frame time, so holding for 0.5 seconds removes 0.5 HP. A
    /// miss clears the hovered unit and the aim but leaves the laser shown until release.
    /// </summary>
    void UpdateHoveredObject()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            GameObject hoveredObject = hit.collider.gameObject;
            if (hoveredObject.TryGetComponent<Nucleotide>(out Nucleotide nucleotide))
            {
                // Direction from the laser's position to the hit point; RotateLaserTowardsTarget
                // turns the laser along it.
                targetDirection = hit.point - laser.transform.position;

                if (hoveredObject != currentHoveredObject)
                {
                    currentHoveredObject = hoveredObject;
                }
                isRotating = true;
                laser.gameObject.SetActive(true);
                RotateLaserTowardsTarget();

                //DESTROY
                currentHoveredObject.GetComponent<Nucleotide>().HP -= Time.deltaTime;
            }

            // A hit on a lower box item is only logged here.
            if (hoveredObject.TryGetComponent<LowerBoxNucleotide>(out LowerBoxNucleotide lowerBoxNucleotide))
            {
                Debug.Log("hoveredObject.TryGetComponent<LowerBoxNucleotide> " + lowerBoxNucleotide.gameObject.name);
                return;
            }
        }
        else
        {
            if (currentHoveredObject != null)
            {
                currentHoveredObject = null;
                targetDirection = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// With smoothRotation, each frame covers the fraction rotationSpeedLaser * deltaTime of the
    /// remaining angle. At speed 5 and 60 frames per second that is about 8 percent, so the laser
    /// eases in, and isRotating clears once it is within 1 degree. Without smoothing the laser
    /// snaps straight to the target.
    /// </summary>
    void RotateLaserTowardsTarget()
    {
        Quaternion targetRotation = Quaternion.LookRotation(targetDirection);

        if (smoothRotation)
        {
            laser.transform.rotation = Quaternion.Slerp(
                laser.transform.rotation,
                targetRotation,
                rotationSpeedLaser * Time.deltaTime
            );

            if (Quaternion.Angle(laser.transform.rotation, targetRotation) < 1f)
            {
                isRotating = false;
            }
        }
        else
        {
            laser.transform.rotation = targetRotation;
            isRotating = false;
        }
    }

    /// <summary>
    /// Horizontal input slides the whole line along world z, with positive input lowering z, and
    /// the result is clamped to minMoveZ..maxMoveZ. For example, axis 1, speed 10 and a 0.02 s
    /// frame move z down by 0.2.
    /// </summary>
    void MoveDNA()
    {
        float axisValue = Input.GetAxis("Horizontal");

        // Используем порог, чтобы случайные измерения вроде 0.0000001f не обрабатывались
        if (axisValue >= 0.01 || axisValue <= -0.01)
        {
            moveDNA = axisValue * dnaMoveSpeed * Time.deltaTime;

            // вычисление новой позиции в пространстве
            float newZ = transform.position.z - moveDNA;

            // Ограничиваем движение в пределах заданных границ
            newZ = Mathf.Clamp(newZ, minMoveZ, maxMoveZ);

            // Применяем новую позицию
            transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
        }
    }

    /// <summary>
    /// Spins the line about its own z axis at dnaRotationSpeed degrees per second, every frame the
    /// line is intact and the game is not paused.
    /// </summary>
    void RotateDNA()
    {
        transform.Rotate(Vector3.forward, dnaRotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Handles the destroy event with the unit's key and type. Broken units grant 5 mutagen and
    /// lower the broken counter; golden units grant 1 golden. For other positions the neighbour
    /// check runs while the key is still present, because NucleoShift returns early on a missing
    /// key; only after that is the key removed.
    /// </summary>
    void DeleteNucleotide(int nNumber, Nucleotide.NucleotideType nucleotideType)
    {
        // Keys keep their spawn indices, so the highest remaining key is the end unit. It has no
        // right neighbour, so the neighbour check and shift are skipped.
        if (nNumber == _dnaSequence.Keys.Max()) //последний нуклеотид)
        {
            Debug.Log("LAST NUCLEOTIDE");
            _dnaSequence.Remove(nNumber);
            if (nucleotideType == Nucleotide.NucleotideType.Broken)
            {
                GameManager.Instance._nucleotidesData.ReceiveResources(0, 0, 0, 0, 5);
                brokenNucleotideCount--;
                brokenCounText.text = string.Format("{0}", brokenNucleotideCount);
                UpdateCanvasVisual();
            }
            if (nucleotideType == Nucleotide.NucleotideType.Golden)
            {
                GameManager.Instance._nucleotidesData.ReceiveResources(0, 0, 0, 1, 0);
                UpdateCanvasVisual();
            }

            return;
        }

        if (nucleotideType == Nucleotide.NucleotideType.Broken)
        {
            GameManager.Instance._nucleotidesData.ReceiveResources(0, 0, 0, 0, 5);
            brokenNucleotideCount--;
            brokenCounText.text = string.Format("{0}", brokenNucleotideCount);
            UpdateCanvasVisual();
        }
        if (nucleotideType == Nucleotide.NucleotideType.Golden)
        {
            GameManager.Instance._nucleotidesData.ReceiveResources(0, 0, 0, 1, 0);
            UpdateCanvasVisual();
        }

        CheckLeftRightNucleotides(nNumber);
        _dnaSequence.Remove(nNumber);
    }

    /// <summary>
    /// Steps outward from nNumber one key at a time, skipping missing keys, to the nearest
    /// surviving unit on each side. If either side has none, only a warning is logged: the gap
    /// stays and stability and cuts are untouched.
    /// </summary>
    void CheckLeftRightNucleotides(int nNumber)
    {
        #region поиск левого рядовового нуклеотида
        int leftNucleotideNumber = nNumber;
        bool isLeftNucleotideFound = false;
        do
        {
            leftNucleotideNumber--;
            if (leftNucleotideNumber < 0)
            {
                Debug.LogWarning("No valid nucleotide found to the left!");
                return;
            }
            isLeftNucleotideFound = IsNucleotideExist(leftNucleotideNumber);
        }
        while (isLeftNucleotideFound == false);
        #endregion
        #region поиск правого рядовового нуклеотида
        int rightNucleotideNumber = nNumber;
        bool isRightNucleotideFound = false;
        do
        {
            rightNucleotideNumber++;
            // The search gives up past the highest remaining key.
            if (rightNucleotideNumber > _dnaSequence.Keys.Max())
            {
                Debug.LogWarning("No valid nucleotide found to the right!");
                return;
            }
            isRightNucleotideFound = IsNucleotideExist(rightNucleotideNumber);
        }
        while (isRightNucleotideFound == false);
        #endregion

        // Running shifts are finished first, so gaps are measured and units moved from where they come to rest.
        DOTween.CompleteAll();

        // Same type on both sides counts as a join. distance is the gap between the neighbours
        // minus one local unit: local z 3 and 5 give 1, while 3 and 6 give 2.
        if (_dnaSequence[leftNucleotideNumber].GetComponent<Nucleotide>().nType == _dnaSequence[rightNucleotideNumber].GetComponent<Nucleotide>().nType)
        {
            UpdateCanvasVisual();

            Vector3 distance = _dnaSequence[rightNucleotideNumber].transform.localPosition - _dnaSequence[leftNucleotideNumber].transform.localPosition - Vector3.forward;

            // Only a gap wider than one unit earns the reward: stability rises by 30 to at most
            // 100, one cut comes back, and the shake weakens. In the examples above, 3 and 6
            // qualify and 3 and 5 do not.
            if (distance.z > 1f)
            {
                dnaStability += 30f;
                //стабильность
                if (dnaStability >= 100f)
                {
                    dnaStability = 100f;
                }

                cutsCountCurrent++;
                SetFill(cutsCountCurrent);

                shakePower -= gameSettingsSO.shakePowerStep;
                if(shakePower <= 0)
                {
                    shakePower = 0;
                }
            }

            NucleoShake();
            // Every unit above nNumber slides back by distance, so the right neighbour ends one
            // unit past the left one: 6 - 2 = 4, next to 3.
            NucleoShift(nNumber, distance);
        }
        else
        {
            // Different types: nothing shifts, so the gap stays. Stability drops by 30, floored at
            // 0, and listeners of onDNAStabilityDecrease are told.
            dnaStability -= 30f;
            if (dnaStability <= 0)
            {
                dnaStability = 0;
            }
            UpdateCanvasVisual();
            EventBus.onDNAStabilityDecrease?.Invoke();

            // A narrow gap, at most baseNucleotideDistance after one unit is taken off, costs a
            // cut and strengthens the shake up to 2. With distance 1, neighbours at 3 and 5 give 1
            // and cost a cut; 3 and 6 give 2 and do not.
            if ((_dnaSequence[rightNucleotideNumber].transform.localPosition - _dnaSequence[leftNucleotideNumber].transform.localPosition - Vector3.forward).z <= baseNucleotideDistance)
            {
                cutsCountCurrent--;
                SetFill(cutsCountCurrent);

                shakePower += gameSettingsSO.shakePowerStep;
                if (shakePower > 2)
                {
                    shakePower = 2;
                }
            }
            NucleoShake();

            //------ DESTROY DNA
            if (cutsCountCurrent <= 0)
            {
                // At zero cuts the laser is switched off and its target cleared before DestroyDNA,
                // so nothing keeps aiming at the scattering units.
                SetFill(cutsCountCurrent);
                dnaStability = 0;

                targetDirection = Vector3.zero;
                laser.gameObject.SetActive(false);
                currentHoveredObject = null;

                DestroyDNA();
            }
        }
    }

    bool IsNucleotideExist(int nNumber)
    {
        return _dnaSequence.ContainsKey(nNumber);
    }

    /// <summary>
    /// Tweens every unit with a key above nNumber back by distance. shiftSpeed is passed as the
    /// tween duration in seconds, so a larger value gives a slower slide.
    /// </summary>
    void NucleoShift(int nNumber, Vector3 distance)
    {
        if (!_dnaSequence.ContainsKey(nNumber))
        {
            Debug.LogWarning("Key not found: " + nNumber);
            return;
        }

        var nucleotidesToShift = _dnaSequence.Keys
            .Where(k => k > nNumber)
            .OrderBy(k => k)
            .ToList();

        foreach (var key in nucleotidesToShift)
        {
            GameObject nucleotide = _dnaSequence[key];

            if (nucleotide != null)
            {
                // Сдвигаем позицию нуклеотида по заданной оси на указанное расстояние
                nucleotide.transform.DOLocalMove(nucleotide.transform.localPosition - distance, shiftSpeed);
            }
        }
    }

    /// <summary>
    /// Shakes every remaining unit for the settings duration at the current shakePower, so shakes
    /// grow after narrow mismatches and fade after good joins.
    /// </summary>
    void NucleoShake()
    {
        foreach (var key in _dnaSequence.Keys)
        {
            GameObject nucleotide = _dnaSequence[key];

            if (nucleotide != null)
            {
                // Дёргаем позицию нуклеотида
                nucleotide.transform.DOShakePosition(duration: gameSettingsSO.shakeDuration, strength: shakePower, vibrato: 10, randomness: 90,snapping: false, fadeOut: true, randomnessMode: ShakeRandomnessMode.Full).SetEase(Ease.InOutElastic);
            }
        }
    }

    /// <summary>
    /// Maps cuts left to the bar's fill, so 2 of 3 gives about 0.67. The previous fill tween is
    /// killed first so only the newest target animates.
    /// </summary>
    public void SetFill(int currentValue)
    {
        // Нормализуем: преобразуем currentValue в [0, 1]
        float normalizedValue = currentValue / (float)gameSettingsSO.cutsCountMax;
        Debug.Log($"SetFill(int currentValue {currentValue}) cutsCountMax {gameSettingsSO.cutsCountMax} normalizedValue {normalizedValue}");

        if (currentTween != null)
        {
            currentTween.Kill(); // Останавливаем предыдущую анимацию
        }

        currentTween = DOTween.To(
            () => fillImage.fillAmount,
            x => fillImage.fillAmount = x,
            normalizedValue,
            fillDuration
        ).SetEase(Ease.OutQuad);
    }
    #endregion

    #region Canvas
    /// <summary>
    /// Refreshes the counters from GameManager's shared data and the local broken count; it is
    /// called after each reward so the numbers stay current.
    /// </summary>
    void UpdateCanvasVisual()
    {
        mutagenCountText.text = string.Format("{0}", GameManager.Instance._nucleotidesData.currentCount_MUTAGEN);
        brokenCounText.text = string.Format("{0}", brokenNucleotideCount);
        redCountText.text = string.Format("{0}", GameManager.Instance._nucleotidesData.currentCount_RED);
        blueCountText.text = string.Format("{0}", GameManager.Instance._nucleotidesData.currentCount_BLUE);
        greenCountText.text = string.Format("{0}", GameManager.Instance._nucleotidesData.currentCount_GREEN);
        goldenCountText.text = string.Format("{0}", GameManager.Instance._nucleotidesData.currentCount_GOLDEN);

        purityText.text = string.Format("Чистота: {0}", dnaPurity);
    }
    #endregion

    #region Finish
    /// <summary>
    /// Sets isDNABroken, which stops all input in Update except Escape. Each unit tweens within one
    /// second to a random local x and y in -10..10 and a z equal to its world z plus -10..10. It
    /// also rotates without end in 2.4-second loops (360 / 150). Then the end screen opens.
    /// </summary>
    void DestroyDNA()
    {
        float timeToMove = 1f;
        float rotationSpeed = 150;

        isDNABroken = true;
        Debug.Log("DNA is DESTROED");

        foreach (var key in _dnaSequence.Keys)
        {
            GameObject nucleotide = _dnaSequence[key];

            if (nucleotide != null)
            {
                // Перемещение объекта по случайному направлению в 3D пространстве
                nucleotide.transform.DOLocalMove(new Vector3(
                    UnityEngine.Random.Range(-10f, 10f),
                    UnityEngine.Random.Range(-10f, 10f),
                    nucleotide.transform.position.z + UnityEngine.Random.Range(-10f, 10f)
                    ), timeToMove); 

                 nucleotide.transform.DORotate(new Vector3(
                        UnityEngine.Random.Range(0, 360),
                        UnityEngine.Random.Range(0, 360),
                        UnityEngine.Random.Range(0, 360)
                        ), 360 / rotationSpeed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);
            }
        }

        endSceneCanvas.gameObject.SetActive(true);
    }
    #endregion



    /// <summary>
    /// The same canvas serves as pause screen and end screen. After DestroyDNA the first Escape
    /// keeps it open with isPause true, and the second hides it.
    /// </summary>
    public void SetPause()
    {
        isPause = !isPause;
        endSceneCanvas.gameObject.SetActive(isPause);
    }

    /// <summary>
    /// Scenes are loaded by build index, 0 here and 1 in ResumeScene, so both depend on the build
    /// order.
    /// </summary>
    public void LoadLaboratoryScene()
    {
        SceneManager.LoadScene(0);
    }

    public void ResumeScene()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Subscribes only while enabled; the matching removal in OnDisable stops the static event from
    /// calling a disabled or destroyed DNA.
    /// </summary>
    void OnEnable()
    {
        EventBus.onNucleotideDestroy += DeleteNucleotide;
    }

    void OnDisable()
    {
        EventBus.onNucleotideDestroy -= DeleteNucleotide;
    }
}

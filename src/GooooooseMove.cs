/*
 * Moves the goose forward along world Z every frame while a random lifetime, picked in Start,
 * counts down. A bar on targetImage drains from full to empty over that lifetime, and both UI
 * images slide in a fixed direction while the goose can move. When the Invoke timer fires,
 * movement stops and the laser animation plays. Seven seconds later, a death event carries the
 * goose's position to listeners before the body is hidden.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GooooooseMove : MonoBehaviour
{
    [SerializeField] private bool canMove = true;
    [SerializeField] private float moveSpeed = 10f;
    [SerializeField] private float maxMoveTimer = 60f;
    private float currentMoveTime;
    [SerializeField] private Animator animator;
    [SerializeField] Transform[] targetPoints;
    [SerializeField] GameObject goooseBody;

    public Image targetImage;
    public Image targetImage2;

    private bool isFilling = false;
    private float elapsedTime = 0f;

    public float speed = 5f;
    public Vector2 direction = Vector2.right;
    public float fillDuration = 30f;

    void Start()
    {
        // Старт фазы загрузки для гуся.
        maxMoveTimer = Random.Range(60, 75);

        // Скрытие фазы загрузки для лаборатории.
        if (targetImage != null)
        {
            targetImage.fillAmount = 0f;
        }
        
        animator = GetComponent<Animator>();
        // The delay is the lifetime chosen above with the int overload of Random.Range, which
        // excludes its upper bound, so it is a whole number from 60 to 74 seconds and replaces the
        // inspector value.
        Invoke("TriggerDeathSequence", maxMoveTimer);
    }

    private void Update()
    {
        // Обработчик перемещения.
        MoveHandle();
        // Счётчик для перемещения.
        currentMoveTime += Time.deltaTime;

        // Обработчик заполнения загрузки для лаборатории.
        FillImage();
        // Обработчик заполнения загрузки для гуся.
        if (canMove)
        {
            MoveIcon();
            MoveIcon2();
        }
    }

    private void TriggerDeathSequence()
    {
        // Clearing canMove stops both the forward motion and the icon sliding in Update.
        canMove = false;
        animator.Play("LaserStrike");
        StartCoroutine(GooooseDeath());
    }

    private IEnumerator GooooseDeath()
    {
        yield return new WaitForSeconds(7);
        Debug.Log("Gooose is DEAD");
        // Listeners receive the position where movement stopped, and goooseBody is hidden only
        // after they have run.
        EventBus.onGooooseDeath?.Invoke(transform.position);
        goooseBody.SetActive(false);
    }

    // Обработчик перемещения.
    private void MoveHandle()
    {
        if (canMove)
        {
            // Speed is in units per second: with moveSpeed 10 and a 0.02 s frame, the goose
            // advances 0.2 along Z.
            float moveAmount = moveSpeed * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + moveAmount);
        }
    }

    public Transform GetTargetPoint()
    {
        // The int overload excludes the upper bound, so any element can be picked; the array needs
        // at least one entry.
        return targetPoints[Random.Range(0, targetPoints.Length)];
    }
    private void FillImage()
    {
        // Рассчитываем прогресс заполнения (от 0 до 1)
        elapsedTime += Time.deltaTime;
        // This clock and the Invoke timer both start in Start and use scaled time, so the bar
        // reaches empty as the death sequence begins. For example, a lifetime of 60 and 15 seconds
        // elapsed give progress 0.25 and fill 0.75.
        float progress = Mathf.Clamp01(elapsedTime / maxMoveTimer);
        float reversedProgress = 1f - progress;

        // Устанавливаем значение Fill Amount для изображения слоя.
        if (targetImage != null)
        {
            targetImage.fillAmount = reversedProgress;
        }


        if (reversedProgress <= 0f)
        {
            targetImage.fillAmount = 0f;
        }
    }

    // Метод для остановки заполнения (если нужно)
    public void StopFilling()
    {
        isFilling = false;
    }
    private void MoveIcon2()
    {
        RectTransform rectTransform = targetImage2.rectTransform;

        // Текущая позиция изображения
        Vector2 position = rectTransform.anchoredPosition;

        // Рассчитываем смещение
        position += direction * speed * Time.deltaTime;

        // Обновляем позицию изображения
        rectTransform.anchoredPosition = position;
    }
    private void MoveIcon()
    {
        RectTransform rectTransform = targetImage.rectTransform;

        // Текущая позиция изображения
        Vector2 position = rectTransform.anchoredPosition;

        // Рассчитываем смещение
        position += direction * speed * Time.deltaTime;

        // Обновляем позицию изображения
        rectTransform.anchoredPosition = position;
    }

    public void ReturnToLaboratory()
    {
        SceneManager.LoadScene(0);
    }
}

/*
 * Pushes a set of rigidbodies with repeating wind gusts. Start adds bodies found by tag and by a
 * sphere search to the inspector list, then runs WindCycle, which waits a fixed or random interval
 * before starting each TriggerGust coroutine. Every gust picks a direction and a peak force, then
 * pushes all listed bodies each frame with a force that rises and falls as a sine over
 * GustDuration. Directions are local to this object and are turned into world space when forces
 * are applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindController : MonoBehaviour
{
    [Header("Настройки ветра")]
    [Tooltip("Интервал между порывами ветра (секунды)")]
    [Range(0.5f, 30f)]
    public float WindInterval = 3f;
    [Tooltip("Минимальный интервал (для случайности)")]
    [Range(0.1f, 10f)]
    public float MinIntervalRandom = 1f;
    [Tooltip("Максимальный интервал (для случайности)")]
    [Range(0.1f, 10f)]
    public float MaxIntervalRandom = 5f;
    [Tooltip("Использовать случайный интервал")]
    public bool UseRandomInterval = true;

    [Header("Направление ветра")]
    [Tooltip("Направление ветра (в локальных координатах)")]
    public Vector3 WindDirection = Vector3.forward;
    [Tooltip("Использовать случайное направление в плоскости XZ")]
    public bool UseRandomDirection = false;
    [Tooltip("Разброс направления (градусы)")]
    [Range(0f, 180f)]
    public float DirectionSpread = 45f;

    [Header("Сила ветра")]
    [Tooltip("Минимальная сила ветра")]
    [Range(0f, 100f)]
    public float MinWindForce = 5f;
    [Tooltip("Максимальная сила ветра")]
    [Range(0f, 100f)]
    public float MaxWindForce = 20f;
    [Tooltip("Длительность порыва ветра (секунды)")]
    [Range(0.1f, 5f)]
    public float GustDuration = 0.5f;

    [Header("Объекты")]
    [Tooltip("Список Rigidbody для воздействия")]
    public List<Rigidbody> AffectedRigidbodies = new List<Rigidbody>();
    [Tooltip("Использовать тег для поиска объектов")]
    public bool UseTagToFindObjects = false;
    [Tooltip("Тег для поиска объектов")]
    public string ObjectsTag = "WindAffected";
    [Tooltip("Искать объекты в радиусе")]
    public bool UseRadiusSearch = false;
    [Tooltip("Радиус поиска объектов")]
    [Range(1f, 1000f)]
    public float SearchRadius = 50f;

    [Header("Визуализация")]
    [Tooltip("Показывать направление ветра в редакторе")]
    public bool ShowWindGizmos = true;
    [Tooltip("Цвет гизмо")]
    public Color GizmoColor = Color.cyan;

    private Coroutine _windCoroutine;
    private bool _isWindActive = true;
    private Vector3 _currentWindDirection;
    private float _currentWindForce;
    /// <summary>
    /// Set for the length of a gust, so the scene gizmo can draw the current push.
    /// </summary>
    private bool _isGusting = false;

    private void Start()
    {
        if (UseTagToFindObjects && !string.IsNullOrEmpty(ObjectsTag))
        {
            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(ObjectsTag);
            foreach (var obj in taggedObjects)
            {
                // Only a Rigidbody on the tagged object itself counts, not one on a parent or
                // child.
                Rigidbody rb = obj.GetComponent<Rigidbody>();
                if (rb != null && !AffectedRigidbodies.Contains(rb))
                {
                    AffectedRigidbodies.Add(rb);
                }
            }
        }

        if (UseRadiusSearch)
        {
            // OverlapSphere returns colliders, so a body with several colliders shows up several
            // times; Contains stops duplicates. A collider's body may sit on a parent.
            Collider[] colliders = Physics.OverlapSphere(transform.position, SearchRadius);
            foreach (var col in colliders)
            {
                Rigidbody rb = col.GetComponentInParent<Rigidbody>();
                if (rb != null && !AffectedRigidbodies.Contains(rb))
                {
                    AffectedRigidbodies.Add(rb);
                }
            }
        }

        // WindInterval must be positive for the cycle to start, even when random intervals take
        // its place.
        if (WindInterval > 0f)
        {
            _windCoroutine = StartCoroutine(WindCycle());
        }
    }

    private void OnDrawGizmos()
    {
        if (!ShowWindGizmos) return;

        Gizmos.color = GizmoColor;
        // Directions are local, as the forces treat them.
        Gizmos.DrawRay(transform.position, transform.TransformDirection(WindDirection.normalized) * 2f);

        if (_isGusting)
        {
            Gizmos.color = Color.yellow;
            // Ray length is force over 10: a peak of 20 draws 2 units, as long as the direction
            // ray.
            Gizmos.DrawRay(transform.position, transform.TransformDirection(_currentWindDirection) * _currentWindForce / 10f);
        }
    }

    private IEnumerator WindCycle()
    {
        while (_isWindActive)
        {
            float currentInterval = UseRandomInterval
                ? Random.Range(MinIntervalRandom, MaxIntervalRandom)
                : WindInterval;

            yield return new WaitForSeconds(currentInterval);

            // The gust is not awaited, so the next wait begins as the gust begins: with a 1 s
            // interval and 0.5 s gusts, gusts start 1 s apart.
            StartCoroutine(TriggerGust());
        }
    }

    private IEnumerator TriggerGust()
    {
        _isGusting = true;

        // Direction and peak are drawn once per gust and kept in fields that the gizmo also reads.
        _currentWindDirection = CalculateWindDirection();
        _currentWindForce = Random.Range(MinWindForce, MaxWindForce);

        float elapsed = 0f;

        while (elapsed < GustDuration)
        {
            elapsed += Time.deltaTime;

            // Progress runs 0 to 1, so force peaks at the midpoint: with 0.5 s duration and force
            // 20, the push at 0.25 s is 20.
            // Clamped, as the last frame can overshoot 1 and the sine would turn negative.
            float gustProgress = Mathf.Clamp01(elapsed / GustDuration);
            float currentForce = _currentWindForce * Mathf.Sin(gustProgress * Mathf.PI);

            ApplyWindForce(_currentWindDirection, currentForce);

            // One step per rendered frame, which is why ApplyWindForce scales by deltaTime.
            yield return null;
        }

        _isGusting = false;
    }

    private Vector3 CalculateWindDirection()
    {
        if (UseRandomDirection)
        {
            float randomAngle = Random.Range(0f, 360f);
            // Sine and cosine of one value form a unit vector in the XZ plane.
            Vector3 randomDir = new Vector3(
                Mathf.Sin(randomAngle),
                0f,
                Mathf.Cos(randomAngle)
            ).normalized;

            if (DirectionSpread > 0f)
            {
                float spread = Random.Range(-DirectionSpread, DirectionSpread);
                return Quaternion.AngleAxis(spread, Vector3.up) * randomDir;
            }

            return randomDir;
        }
        else
        {
            return WindDirection.normalized;
        }
    }

    private void ApplyWindForce(Vector3 direction, float force)
    {
        // TransformDirection applies only this object's rotation, not its scale.
        Vector3 worldDirection = transform.TransformDirection(direction);

        foreach (var rb in AffectedRigidbodies)
        {
            // Destroyed or inactive bodies are skipped but stay in the list. At 100 fps with a
            // 0.02 s fixed step, each frame adds half the force.
            if (rb != null && rb.gameObject.activeInHierarchy)
            {
                // Forces added between two physics steps add up, so each frame's force is scaled by
                // the frame's share of a step: the total push does not depend on frame rate.
                rb.AddForce(worldDirection * force * (Time.deltaTime / Time.fixedDeltaTime), ForceMode.Force);
            }
        }
    }

    public void SetWindActive(bool active)
    {
        // Clearing the flag ends the cycle only after its current wait and the gust that follows
        // it; setting it again starts the cycle anew.
        bool resumed = active && !_isWindActive;
        _isWindActive = active;
        // Nothing restarts if Start never launched a cycle, as when WindInterval is not positive.
        if (resumed && _windCoroutine != null)
        {
            StopCoroutine(_windCoroutine);
            _windCoroutine = StartCoroutine(WindCycle());
        }
    }

    public void TriggerManualGust()
    {
        if (_windCoroutine != null)
        {
            // A manual gust restarts the periodic cycle, so the next gust comes an interval later.
            StopCoroutine(_windCoroutine);
            _windCoroutine = StartCoroutine(WindCycle());
        }
        // The gust runs even with the wind switched off, since only WindCycle checks the flag.
        StartCoroutine(TriggerGust());
    }

    public void AddAffectedRigidbody(Rigidbody rb)
    {
        // Null and repeated bodies are refused here.
        if (rb != null && !AffectedRigidbodies.Contains(rb))
        {
            AffectedRigidbodies.Add(rb);
        }
    }

    public void RemoveAffectedRigidbody(Rigidbody rb)
    {
        if (rb != null && AffectedRigidbodies.Contains(rb))
        {
            AffectedRigidbodies.Remove(rb);
        }
    }

    public void ClearAffectedRigidbodies()
    {
        AffectedRigidbodies.Clear();
    }

    private void OnDestroy()
    {
        _isWindActive = false;
        if (_windCoroutine != null)
        {
            StopCoroutine(_windCoroutine);
        }
    }
}

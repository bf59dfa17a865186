/*
 * Shows a path as a row of dot objects about particleInterval apart and animates them creeping
 * forward. SetPoints creates resolution dots on its first call. It places one dot at the start of
 * each piece of every segment plus one at the last point, and hides the rest. LateUpdate then
 * slides each active dot toward the next dot's stored position, repeating every 1/dotsAdvanceSpeed
 * seconds. A path longer than resolution dots shows only its first resolution dots.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryLine : MonoBehaviour {
    public Transform lineDotPrefab;

    List<Transform> dots;
    Vector3[] dotPositions;
    float dotsAdvanceTime;
    int activeDotsCount;

    public int resolution = 30;
    public float particleInterval = 1f;

    public float dotsAdvanceSpeed = 2f;

    void LateUpdate() {
        AdvanceDots();
    }

    void AdvanceDots() {
        if(activeDotsCount <= 0)
            return;

        if(dotPositions == null || dotPositions.Length <= 1)
            return;

        dotsAdvanceTime += dotsAdvanceSpeed * Time.deltaTime;
        // Kept in the range 0 to 1, so with speed 2 a dot travels to its neighbour's position in
        // 0.5 s and then jumps back.
        dotsAdvanceTime %= 1f;

        // activeDotsCount can exceed the stored positions on long paths, so it is capped here.
        int total = Mathf.Min(dotPositions.Length, activeDotsCount);
        // The last active dot has no next position, so it stays on its point.
        for(int i = 0; i < total - 1; i++) {
            dots[i].position = Vector3.Lerp(dotPositions[i], dotPositions[i + 1], dotsAdvanceTime);
        }
    }

    void Initialize() {
        if(dots != null) {
            for(int i = 0; i < dots.Count; i++) {
                if(dots[i].gameObject != null) {
                    Destroy(dots[i].gameObject);
                }
            }
            dots.Clear();
        } else {
            dots = new List<Transform>();
        }

        for(int i = 0; i < resolution; i++) {
            Transform dot = Instantiate(lineDotPrefab);
            dot.gameObject.SetActive(false);
            // Passing false keeps the prefab's local placement under this object.
            dot.SetParent(transform, false);
            dots.Add(dot);
        }

        dotPositions = new Vector3[resolution];
    }

    public void SetPoints(IList<Vector3> points) {
        if(dots == null)
            Initialize();

        if(points == null || points.Count <= 1) {
            for(int i = 0; i < dots.Count; i++) {
                dots[i].gameObject.SetActive(false);
            }
            activeDotsCount = 0;
            return;
        }

        int index = 0;
        for(int i = 0; i < points.Count - 1; i++) {
            Vector3 delta = points[i + 1] - points[i];
            Vector3 direction = delta.normalized;
            float fullMagnitude = delta.magnitude;
            // At least one dot per segment, e.g. length 0.4 with interval 1 rounds to 0 and is
            // raised to 1.
            int total = Mathf.Max(1, Mathf.RoundToInt(fullMagnitude / particleInterval));
            float singleMagnitude = fullMagnitude / total;

            for(int j = 0; j < total; j++) {
                Vector3 particlePosition = points[i] + direction * j * singleMagnitude;
                SetParticle(index, particlePosition);
                index++;
            }
        }

        SetParticle(index, points[points.Count - 1]);

        // Dots after the final point are hidden; when index + 1 reaches dots.Count there is
        // nothing left to hide.
        for(int i = index + 1; i < dots.Count; i++) {
            dots[i].gameObject.SetActive(false);
        }

        // Counts every position written, even those past resolution.
        activeDotsCount = index + 1;
    }

    void SetParticle(int index, Vector3 position) {
        if(index < 0 || index >= resolution)
            return;

        Transform dot = dots[index];
        dot.gameObject.SetActive(true);
        dot.position = position;
        dotPositions[index] = position;
    }
}

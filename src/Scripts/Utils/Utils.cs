/*
 * Facing tests between two moving characters, and a helper that snaps a 2D direction to the
 * nearest of evenly spaced directions.
 */
using UnityEngine;

public static class Utils {
    public static bool AreFacing(MoveComponent each, MoveComponent other) {
        return each.Direction != other.Direction && IsInFrontOf(each, other.transform);
    }

    public static bool IsInFrontOf(MoveComponent each, Transform other) {
        var otherPosition = other.position - each.transform.position;
        var facingDirection = each.transform.right * each.Direction;

        // Unrotated, with Direction 1 and the other at x = 2, the dot product is 2 > 0, so the
        // other is in front.
        var dotProduct = Vector3.Dot(otherPosition, facingDirection);

        return dotProduct > 0;
    }

    public static Vector2 Snap(Vector2 direction, int directionsCount) {
        // Calcola l'angolo tra la direzione e la verticale
        var angle = Vector2.SignedAngle(direction, Vector2.up);

        //Csutom snapping
        if (Mathf.Approximately(angle, 0)) {
            // Exact axis angles return exact unit vectors, which the sine and cosine path would
            // miss by tiny float errors.
            return Vector2.up;
        }

        if (Mathf.Approximately(angle, 90)) {
            return Vector2.right;
        }

        if (Mathf.Approximately(angle, 180)) {
            return Vector2.down;
        }

        if (Mathf.Approximately(angle, -90)) {
            return Vector2.left;
        }

        //Default case: the nearest of directionsCount directions, clockwise from up
        var step = 360f / directionsCount;
        // With 8 directions the step is 45, so an angle of 48 rounds to 45 degrees and gives about
        // (0.71, 0.71).
        var snapped = Mathf.Round(angle / step) * step * Mathf.Deg2Rad;
        return new Vector2(Mathf.Sin(snapped), Mathf.Cos(snapped));
    }
}

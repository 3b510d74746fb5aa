/*
 * Places a camera on a 3D grid of waypoints stored flat in a list. CalculateDistances writes each
 * waypoint's gap to its next neighbour and its cumulative length along x and y. MoveTo reads those
 * values to turn 0..1 ratios into a camera position, so they have to be computed first. The offset
 * methods move blocks of waypoints, and detaching a waypoint triggers a recalculation.
 */
using System.Collections.Generic;
using UnityEngine;

public class RailCameraController : UpdateableActor {
    public Camera mainCamera;

    public List<RailCameraWaypoint> waypoints = new List<RailCameraWaypoint>();
    public int TotalX;
    public int TotalY;
    public int TotalZ;

    protected override void Init() {
        base.Init();
    }

    /// <summary>
    /// A grid with at most one waypoint on every axis has no edges, so nothing is computed.
    /// </summary>
    public void CalculateDistances() {
        if (TotalX <= 1 && TotalY <= 1 && TotalZ <= 1)
            return;

        Vector3 total = new Vector3();
        for (int y = 0; y < TotalY; y++) {
            for (int z = 0; z < TotalZ; z++) {
                // The running x length restarts for each row. Example: x positions 0, 4 and 10
                // give the first waypoint Distance.x 4 and End.x 4, and the second Distance.x 6
                // and End.x 10.
                total.x = 0;

                for (int x = 0; x < TotalX; x++) {
                    RailCameraWaypoint currentCamera = GetWaypoint(x, y, z);

                    if (x > 0) {
                        RailCameraWaypoint previousCamera = GetWaypoint(x - 1, y, z);

                        float distance = Vector3.Distance(currentCamera.Position, previousCamera.Position);

                        previousCamera.Distance.x = distance;
                        previousCamera.End.x = distance + total.x;
                        total.x += distance;
                    }

                    if (y > 0) {
                        RailCameraWaypoint previousCamera = GetWaypoint(x, y - 1, z);

                        float distance = Vector3.Distance(currentCamera.Position, previousCamera.Position);

                        previousCamera.Distance.y = distance;
                        // The previous waypoint's Distance.y was just set, so the column sum
                        // includes this gap and End.y is the cumulative y length up to its next
                        // neighbour.
                        previousCamera.End.y = CalculateColumnTotalDistance(y, x, z);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums Distance.y over rows 0 up to, but not including, yLimit in one column.
    /// </summary>
    private float CalculateColumnTotalDistance(int yLimit, int x, int z) {
        float total = 0;

        for (int i = 0; i < yLimit; i++) {
            total += GetWaypoint(x, i, z).Distance.y;
        }

        return total;
    }

    public void MoveTo(Vector3 ratios) {
        if (mainCamera == null)
            return;

        ratios.x = Mathf.Clamp01(ratios.x);
        ratios.y = Mathf.Clamp01(ratios.y);
        ratios.z = Mathf.Clamp01(ratios.z);

        Vector3 total = new Vector3();
        Vector3 dist = new Vector3();

        // Scans in storage order and picks the first waypoint whose End reaches the target on both
        // x and y. The target is the ratio times the axis total, read from the End of the
        // second-to-last waypoint. The z ratio is clamped but not used.
        for (int y = 0; y < TotalY; y++) {
            for (int z = 0; z < TotalZ; z++) {
                for (int x = 0; x < TotalX; x++) {
                    RailCameraWaypoint currentCamera = GetWaypoint(x, y, z);

                    bool under_x;
                    if (TotalX >= 2) {
                        total.x = GetWaypoint(TotalX - 2, y, z).End.x;
                        dist.x = total.x * ratios.x;
                        under_x = dist.x <= currentCamera.End.x;
                    } else {
                        under_x = true;
                    }

                    if (!under_x)
                        continue;

                    bool under_y;
                    if (TotalY >= 2) {
                        total.y = GetWaypoint(x, TotalY - 2, z).End.y;
                        dist.y = total.y * ratios.y;
                        under_y = dist.y <= currentCamera.End.y;
                    } else {
                        under_y = true;
                    }

                    if (!under_y)
                        continue;

                    mainCamera.transform.position = GetCameraPosition(currentCamera, ratios, dist);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Only the y edge is interpolated, from the point one step further along x. When that point is
    /// missing, start itself is used.
    /// </summary>
    private Vector3 GetCameraPosition(RailCameraWaypoint start, Vector3 ratios, Vector3 dist) {
        RailCameraWaypoint move = GetWaypoint(start.coorX + 1, start.coorY, start.coorZ);
        if (move == null)
            move = start;
        Vector3 ypos = GetEdgePos(move, TotalY, 0, 1, 0, ratios.y, dist.y);
        return ypos;
    }

    private Vector3 GetEdgePos(RailCameraWaypoint start, int total, int offsetX, int offsetY, int offsetZ, float ratio, float dist) {
        // The offsets pick the axis: a nonzero x offset reads x, otherwise a nonzero y offset
        // reads y, otherwise z.
        float edgeDist = start == null ? 0 : offsetX == 0 ? offsetY == 0 ? start.Distance.z : start.Distance.y : start.Distance.x;

        if (start == null || total < 2 || edgeDist <= 0)
            return Vector3.zero;

        // Past the start of the axis, dist is made local to this edge by subtracting the previous
        // waypoint's cumulative End. Example: previous End.y 5, dist 7 and edgeDist 4 give a lerp
        // fraction of 0.5.
        if ((offsetX == 0 ? offsetY == 0 ? start.coorZ : start.coorY : start.coorX) > 0) {
            Vector3 prev = GetWaypoint(start.coorX - offsetX, start.coorY - offsetY, start.coorZ - offsetZ).End;
            dist -= offsetX == 0 ? offsetY == 0 ? prev.z : prev.y : prev.x;
        }

        RailCameraWaypoint next = GetWaypoint(start.coorX + offsetX, start.coorY + offsetY, start.coorZ + offsetZ);
        Vector3 ret = Vector3.LerpUnclamped(start.Position, next.Position, dist / edgeDist * 1);
        return ret;
    }

    public void TryRemoveWaypoint(RailCameraWaypoint point) {
        // Only a waypoint owned by this controller is detached. It stays in the list, and the
        // distances are recomputed.
        if (point.CameraController == this) {
            point.CameraController = null;
            CalculateDistances();
        }
    }

    private void UpdateConections() {
    }

    public RailCameraWaypoint GetWaypoint(int x, int y, int z) {
        // Indices past the grid give null, which GetCameraPosition uses to fall back to its start.
        if (x >= TotalX || y >= TotalY || z >= TotalZ)
            return null;

        return waypoints[CalculateIndex(x, y, z)];
    }

    /// <summary>
    /// The layout is y-major, then z, then x. Example: TotalX 3, TotalZ 2 and (1, 2, 1) give 2*3*2
    /// + 3*1 + 1 = 16.
    /// </summary>
    public int CalculateIndex(int x, int y, int z) {
        int res = y * TotalX * TotalZ + TotalX * z + x;
        return res;
    }

    public void OffsetAll(Vector3 offset, RailCameraWaypoint ignore = null) {
        OffsetWaypoints(offset, 0, TotalX, 0, TotalY, 0, TotalZ, ignore);
    }

    public void OffsetRow(Vector3 offset, int row, RailCameraWaypoint ignore = null) {
        OffsetWaypoints(offset, 0, TotalX, row, row + 1, 0, TotalZ, ignore);
    }

    public void OffsetColumn(Vector3 offset, int col, RailCameraWaypoint ignore = null) {
        OffsetWaypoints(offset, col, col + 1, 0, TotalY, 0, TotalZ, ignore);
    }

    public void OffsetDepth(Vector3 offset, int depth, RailCameraWaypoint ignore = null) {
        OffsetWaypoints(offset, 0, TotalX, 0, TotalY, depth, depth + 1, ignore);
    }

    /// <summary>
    /// The ranges are half-open, and the waypoint passed as ignore keeps its position.
    /// </summary>
    private void OffsetWaypoints(Vector3 offset, int fromX, int toX, int fromY, int toY, int fromZ, int toZ, RailCameraWaypoint ignore = null) {
        for (int y = fromY; y < toY; y++) {
            for (int z = fromZ; z < toZ; z++) {
                for (int x = fromX; x < toX; x++) {
                    RailCameraWaypoint waypoint = GetWaypoint(x, y, z);

                    if (waypoint != ignore)
                        waypoint.Position += offset;
                }
            }
        }
    }
}

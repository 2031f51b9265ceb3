/*
 * A terrain chunk that builds its local path from the children of its Path transform during
 * validation, sets its start and end anchors from named nodes, and swaps road materials by game
 * mode. Distances along the path become world positions through the chunk's own transform.
 * SnapChunk records the chunk this one was attached to, and Hide clears that link and parks the
 * chunk far below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hello;
using Hello.Path;
using Hello.Validation;
using UnityEngine;

public class ChunkTerrain : Chunk {
    [Serializable]
    public class RoadType {
        [SerializeField] private Material truckMaterial;
        [SerializeField] private Material runnerMaterial;
        [SerializeField] private MeshRenderer[] meshes;

        public void SetTruck() {
            SetMaterial(truckMaterial);
        }

        public void SetRunner() {
            SetMaterial(runnerMaterial);
        }

        private void SetMaterial(Material pMaterial) {
            foreach (MeshRenderer mesh in meshes) {
                mesh.material = pMaterial;
            }
        }
    }

    [SerializeField] private RoadType[] roadTypes;
    public Path path;
    public ChunkTerrain previousChunk;

    private static int CompareTransform(Transform A, Transform B) {
        return A.name.CompareTo(B.name);
    }

    /// <summary>
    /// Each road type gets the material for the mission's mode. A mode that is neither truck nor
    /// runner leaves the materials unchanged.
    /// </summary>
    public override void Setup(Mission pMission) {
        if (pMission.gameMode == Mission.GameModes.truck) {
            foreach (var roadType in roadTypes) {
                roadType.SetTruck();
            }
        }
        if (pMission.gameMode == Mission.GameModes.runner) {
            foreach (var roadType in roadTypes) {
                roadType.SetRunner();
            }
        }
    }

    protected override void OnValidateComponent(ValidationResultHandler pResultHandler) {
        var path = this.GetElement<Transform>("Path");

        List<Transform> controlPoints = new List<Transform>();

        controlPoints.AddRange(path.GetComponentsInChildren<Transform>(true));

        // GetComponentsInChildren includes the Path transform itself, so it is removed to leave
        // only the control points.
        controlPoints.Remove(path);

        // Points are ordered by name, so nodes need zero-padded names such as Node_00 and Node_01.
        // Otherwise Node_10 would sort before Node_2.
        controlPoints.Sort(CompareTransform);

        if (controlPoints != null) {
            this.startAnchor = this.GetElement<Transform>("Path/Node_00");
            // The end anchor is the node named by the last index in two digits. With 6 control
            // points this is Node_05; with one point or none it is Node_01.
            this.endAnchor = this.GetElement<Transform>("Path/Node_" + Mathf.Max(controlPoints.Count - 1, 1).ToString("d2"));

            List<Vector3> points = new List<Vector3>();
            foreach (var controlPoint in controlPoints) {
                points.Add(controlPoint.localPosition);
            }

            // With no control points the existing path is kept.
            if (points.Count > 0) {
                this.path = new Path(points.ToArray());
            }
        }

        base.OnValidateComponent(pResultHandler);
    }

    public Vector3 GetPathPositionWorld(float pDistance) {
        // The distance is resolved in local space and then transformed, so the chunk's position,
        // rotation and scale all apply.
        return transform.TransformPoint(path.GetPosition(pDistance));
    }

    public void OnDrawGizmos() {
        path.DebugDraw(Color.gray + Color.cyan * 0.2f, transform.position);
    }

    public override void Hide() {
        previousChunk = null;
        // The chunk is parked 10000 units below its parent instead of being deactivated.
        transform.localPosition = Vector3.up * -10000f;
    }

    public Path GetPathInWorldSpace() {
        return new Path(path.points, transform.position - startAnchor.position);
    }

    public override void SnapChunk(Chunk pPreviousChunk, Vector3 defaultPosition) {
        // This is null when the previous chunk is missing or is not a terrain chunk.
        // ChunkTraveller spawns difficulty content only in chunks where this field is set.
        previousChunk = pPreviousChunk as ChunkTerrain;
        base.SnapChunk(pPreviousChunk, defaultPosition);
    }
}

/*
 * Joins the paths of several terrain chunks into one world-space path. The chunk list is copied
 * and the path is built once, in the constructor, so moving the chunks afterwards does not change
 * it.
 */
using System.Collections.Generic;
using Hello;
using Hello.Path;
using UnityEngine;

public class ChunkSpline {
    private readonly List<ChunkTerrain> chunks;
    public Path path;

    public ChunkSpline(IEnumerable<ChunkTerrain> pChunks) {
        chunks = new List<ChunkTerrain>(pChunks);
        path = CreatePath();
    }

    private Path CreatePath() {
        List<Vector3> points = new List<Vector3>();

        if (chunks.Count > 0) {
            chunks[0].path.points.ForEach(p => { points.Add(chunks[0].transform.TransformPoint(p)); });

            // Every point of the first chunk is kept, but the first point of each later chunk is
            // dropped: chunks of 5, 4 and 4 points give 5+3+3 = 11 points.
            for (int i = 1; i < chunks.Count; i++) {
                bool first = true;

                foreach (Vector3 p in chunks[i].path.points) {
                    if (first) {
                        first = false;
                    } else {
                        points.Add(chunks[i].transform.TransformPoint(p));
                    }
                }
            }
        }

        return new Path(points.ToArray());
    }
}

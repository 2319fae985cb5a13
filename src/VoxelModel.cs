using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RogueTowerOP
{
    /// <summary>
    /// A figure made of coloured voxels. Voxel (x, y, z) spans x..x+1, y..y+1, z..z+1
    /// in voxel units; the mesh draws it as a cube of 0.06 local units.
    /// </summary>
    public class VoxelModel
    {
        public const float Size = 0.06f;

        private readonly Dictionary<(int, int, int), Color32> voxels = new Dictionary<(int, int, int), Color32>();

        public Vector3 Muzzle, Pivot;             // in voxel units
        public float Top = float.NaN;             // where a figure stands; NaN = not set

        /// <summary>Highest voxel's y, or -1 with no voxels.</summary>
        public int MaxY
        {
            get { return voxels.Count == 0 ? -1 : voxels.Keys.Max(k => k.Item2); }
        }

        /// <summary>Where a figure stands: Top when set, else the top of the highest voxel.</summary>
        public float TopY
        {
            get { return float.IsNaN(Top) ? MaxY + 1 : Top; }
        }

        public static Vector3 ToLocal(Vector3 v)
        {
            return v * Size;
        }

        public void Set(int x, int y, int z, Color32 c)
        {
            voxels[(x, y, z)] = c;
        }

        public void Del(int x, int y, int z)
        {
            voxels.Remove((x, y, z));
        }

        // Inclusive boxes; the corners may come in either order.
        public void Box(int x0, int y0, int z0, int x1, int y1, int z1, Color32 c)
        {
            Each(x0, y0, z0, x1, y1, z1, (x, y, z) => Set(x, y, z, c));
        }

        public void Clear(int x0, int y0, int z0, int x1, int y1, int z1)
        {
            Each(x0, y0, z0, x1, y1, z1, Del);
        }

        // Recolours only the voxels already there.
        public void Paint(int x0, int y0, int z0, int x1, int y1, int z1, Color32 c)
        {
            Each(x0, y0, z0, x1, y1, z1, (x, y, z) =>
            {
                if (voxels.ContainsKey((x, y, z))) voxels[(x, y, z)] = c;
            });
        }

        private static void Each(int x0, int y0, int z0, int x1, int y1, int z1, Action<int, int, int> f)
        {
            for (int x = Math.Min(x0, x1); x <= Math.Max(x0, x1); x++)
                for (int y = Math.Min(y0, y1); y <= Math.Max(y0, y1); y++)
                    for (int z = Math.Min(z0, z1); z <= Math.Max(z0, z1); z++)
                        f(x, y, z);
        }

        // Each face: normal, edge 1, edge 2, with edge 1 x edge 2 = normal, so the
        // quad p, p+e1, p+e1+e2, p+e2 is clockwise seen from outside.
        private static readonly int[][] Faces =
        {
            new[] {  1, 0, 0,   0, 1, 0,   0, 0, 1 },
            new[] { -1, 0, 0,   0, 0, 1,   0, 1, 0 },
            new[] { 0,  1, 0,   0, 0, 1,   1, 0, 0 },
            new[] { 0, -1, 0,   1, 0, 0,   0, 0, 1 },
            new[] { 0, 0,  1,   1, 0, 0,   0, 1, 0 },
            new[] { 0, 0, -1,   0, 1, 0,   1, 0, 0 },
        };

        /// <summary>A GameObject with one mesh of the voxels; faces between two voxels are left out.</summary>
        public GameObject Instantiate(string name, Material mat)
        {
            var verts = new List<Vector3>();
            var normals = new List<Vector3>();
            var colors = new List<Color32>();
            var tris = new List<int>();
            foreach (var kv in voxels)
            {
                var (x, y, z) = kv.Key;
                foreach (int[] f in Faces)
                {
                    if (voxels.ContainsKey((x + f[0], y + f[1], z + f[2]))) continue;
                    // the face lies on the far side of the cube for a positive normal
                    var p = new Vector3(x + Math.Max(f[0], 0), y + Math.Max(f[1], 0), z + Math.Max(f[2], 0));
                    var e1 = new Vector3(f[3], f[4], f[5]);
                    var e2 = new Vector3(f[6], f[7], f[8]);
                    var n = new Vector3(f[0], f[1], f[2]);
                    int i = verts.Count;
                    verts.Add(p * Size);
                    verts.Add((p + e1) * Size);
                    verts.Add((p + e1 + e2) * Size);
                    verts.Add((p + e2) * Size);
                    for (int k = 0; k < 4; k++) { normals.Add(n); colors.Add(kv.Value); }
                    tris.AddRange(new[] { i, i + 1, i + 2, i, i + 2, i + 3 });
                }
            }
            var mesh = new Mesh();
            mesh.name = name;
            mesh.vertices = verts.ToArray();
            mesh.normals = normals.ToArray();
            mesh.colors32 = colors.ToArray();
            mesh.triangles = tris.ToArray();
            mesh.RecalculateBounds();

            var go = new GameObject(name);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = mat;
            return go;
        }
    }
}

/*
 * Builds small voxel models, instantiates each and inspects the mesh it gets. The checks cover box
 * corners given in either order, recolouring and clearing, a flat base's cell count, the top
 * heights and the face count and winding of the mesh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace RogueTowerOP.Tests
{
    public class VoxelModelTests
    {
        static readonly Color32 Red = new Color32(255, 0, 0, 255), Blue = new Color32(0, 0, 255, 255);

        /// <summary>
        /// Instantiates the model as "t" with no parent and returns the mesh on its MeshFilter.
        /// </summary>
        static Mesh MeshOf(VoxelModel m)
        {
            return m.Instantiate("t", null).GetComponent<MeshFilter>().sharedMesh;
        }

        [Fact]
        public void BoxWithSwappedCornersFillsTheSameCells()
        {
            var a = new VoxelModel(); a.Box(0, 0, 0, 1, 2, 3, Red);
            var b = new VoxelModel(); b.Box(1, 2, 3, 0, 0, 0, Red);
            Mesh ma = MeshOf(a), mb = MeshOf(b);
            Assert.Equal(ma.vertices.Length, mb.vertices.Length);
            Assert.Equal(ma.bounds.min, mb.bounds.min);
            Assert.Equal(ma.bounds.max, mb.bounds.max);
        }

        [Fact]
        public void PaintRecoloursOnlyAndClearEmpties()
        {
            var m = new VoxelModel();
            m.Set(0, 0, 0, Red);
            m.Paint(-1, -1, -1, 1, 1, 1, Blue);
            Mesh mesh = MeshOf(m);
            // One voxel gives six faces of four separate vertices, 24 in all, so Paint recoloured
            // the cell without adding the empty ones in its range.
            Assert.Equal(24, mesh.vertices.Length);
            Assert.All(mesh.colors32, c => Assert.Equal(Blue, c));
            m.Box(0, 0, 0, 2, 2, 2, Red);
            // Clearing with the corners swapped still empties the whole 3 by 3 by 3 box.
            m.Clear(2, 2, 2, 0, 0, 0);
            Assert.Empty(MeshOf(m).vertices);
        }

        [Fact]
        public void GrassBaseSpeckleAddsNoVoxels()
        {
            // the plain plate of GrassBase; Speckle's pattern hits the cut corner (-6, 1, 5)
            var p = new VoxelModel();
            p.Box(-6, 0, -6, 5, 1, 5, Red);
            foreach (int x in new[] { -6, 5 })
                foreach (int z in new[] { -6, 5 })
                    p.Clear(x, 0, z, x, 1, z);
            p.Set(-5, 2, -5, Red); p.Set(4, 2, -5, Red); p.Set(-5, 2, 4, Red);
            Mesh grass = MeshOf(Characters.GrassBase());
            // Speckle must add no cells, so the grass base has the same vertex count as the
            // hand-built plate.
            Assert.Equal(MeshOf(p).vertices.Length, grass.vertices.Length);
            Assert.Contains(new Color32(0x5a, 0xa8, 0x3c, 255), grass.colors32);
        }

        [Fact]
        public void TopYOfPedestalAndFigure()
        {
            var ped = Characters.GrassBase();
            // The pedestal's TopY equals its MaxY, while the figure's TopY is one above MaxY.
            Assert.Equal(2, ped.MaxY);
            Assert.Equal(2f, ped.TopY);
            var fig = Characters.Ace();
            Assert.Equal(fig.MaxY + 1, fig.TopY);
            // The mesh top equals TopY times the 0.06 voxel size, to four decimals.
            Assert.Equal(fig.TopY * 0.06f, MeshOf(fig).bounds.max.y, 4);
        }

        [Fact]
        public void MeshLeavesOutInnerFacesAndWindsClockwise()
        {
            var m = new VoxelModel();
            m.Set(0, 0, 0, Red); m.Set(1, 0, 0, Red);
            Mesh mesh = MeshOf(m);
            // The two touching faces are left out: 12 - 2 = 10 faces give 40 vertices and 10 × 2 ×
            // 3 = 60 indices, over a box of 0.12 × 0.06 × 0.06.
            Assert.Equal(40, mesh.vertices.Length);
            Assert.Equal(60, mesh.triangles.Length);
            Vector3 size = mesh.bounds.size;
            Assert.Equal(0.12f, size.x, 4); Assert.Equal(0.06f, size.y, 4); Assert.Equal(0.06f, size.z, 4);
            // clockwise from outside: (b - a) x (c - a) points along the normal
            Vector3[] v = mesh.vertices, n = mesh.normals;
            int[] t = mesh.triangles;
            for (int i = 0; i < t.Length; i += 3)
            {
                // Every vertex of a face carries that face's normal, so the first vertex's normal
                // serves for the whole triangle.
                Vector3 a = v[t[i + 1]] - v[t[i]], b = v[t[i + 2]] - v[t[i]], w = n[t[i]];
                // The triple product (a × b) · n, expanded; it must be positive for every
                // triangle.
                float d = (a.y * b.z - a.z * b.y) * w.x + (a.z * b.x - a.x * b.z) * w.y + (a.x * b.y - a.y * b.x) * w.z;
                Assert.True(d > 0);
            }
        }
    }
}

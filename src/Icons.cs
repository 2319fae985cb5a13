/*
 * Loads each figure's embedded PNG flag and takes a picture of its 3D figure, rendered away from
 * the visible scene. Flag reads the resource "flags.<id>.png" into a point-filtered texture,
 * returning null if the resource is missing or won't decode. Render builds a temporary rig holding
 * the figure from Skins.Figure, a disabled orthographic camera and a directional light. It renders
 * once into a 128x128 temporary render texture and copies that into a readable texture, then
 * destroys the camera, light and rig.
 */
using System;
using System.IO;
using UnityEngine;

namespace RogueTowerOP
{
    /// <summary>Foto de cada figura: 3D capturado FUERA de pantalla (cámara + luz + mesh de la propia skin)
    /// y su bandera PNG incrustada.</summary>
    public static class Icons
    {
        public static Texture2D Flag(string id)
        {
            using (Stream st = typeof(Icons).Assembly.GetManifestResourceStream("flags." + id + ".png"))
            {
                if (st == null) return null;
                // LoadImage takes a byte array, so the whole resource is buffered first.
                MemoryStream ms = new MemoryStream();
                st.CopyTo(ms);
                // The 2x2 size is a placeholder; LoadImage resizes the texture to the PNG's own
                // dimensions.
                Texture2D t = new Texture2D(2, 2, TextureFormat.RGBA32, false) { filterMode = FilterMode.Point, wrapMode = TextureWrapMode.Clamp };
                return ImageConversion.LoadImage(t, ms.ToArray()) ? t : null;
            }
        }

        public static Texture2D Render(string id, Func<VoxelModel> make)
        {
            GameObject rig = new GameObject("OPIconRig");
            // Placed 800 units below the origin so the capture happens away from the play area.
            rig.transform.position = new Vector3(0, -800f, 0);
            GameObject figure = Skins.Figure(id, make, rig.transform, out _);
            figure.transform.localPosition = Vector3.zero;
            figure.transform.localRotation = Quaternion.Euler(0, 200f, 0);

            Bounds b = figure.GetComponent<MeshRenderer>().bounds;
            GameObject camGo = new GameObject("OPIconCam");
            Camera cam = camGo.AddComponent<Camera>();
            // Disabled so it renders only on the explicit Render call, not every frame.
            cam.enabled = false;
            cam.orthographic = true;
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = new Color(0, 0, 0, 0);
            // Half the view height is the largest extent plus a 12% margin, e.g. extents (0.5,
            // 1.0, 0.4) give size 1.12, a view 2.24 units tall.
            cam.orthographicSize = Mathf.Max(b.extents.y, Mathf.Max(b.extents.x, b.extents.z)) * 1.12f;
            // Ten units back on -z, looking along +z, so the far plane at 30 easily covers the
            // figure.
            cam.transform.position = b.center + new Vector3(0, 0.15f, -10f);
            cam.transform.rotation = Quaternion.Euler(0.8f, 0, 0);
            cam.nearClipPlane = 0.1f; cam.farClipPlane = 30f;

            GameObject lightGo = new GameObject("OPIconLight");
            Light l = lightGo.AddComponent<Light>();
            l.type = LightType.Directional; l.intensity = 0.6f;
            l.transform.rotation = Quaternion.Euler(30f, 20f, 0);

            RenderTexture rt = RenderTexture.GetTemporary(128, 128, 24, RenderTextureFormat.ARGB32);
            cam.targetTexture = rt; cam.Render();
            // ReadPixels reads from the active render texture, so rt is swapped in and the
            // previous one restored afterwards.
            RenderTexture prev = RenderTexture.active;
            RenderTexture.active = rt;
            Texture2D tex = new Texture2D(128, 128, TextureFormat.RGBA32, false) { filterMode = FilterMode.Point };
            tex.ReadPixels(new Rect(0, 0, 128, 128), 0, 0); tex.Apply();
            RenderTexture.active = prev;
            RenderTexture.ReleaseTemporary(rt);
            UnityEngine.Object.DestroyImmediate(camGo);
            UnityEngine.Object.DestroyImmediate(lightGo);
            UnityEngine.Object.DestroyImmediate(rig);   // la figura era hija del rig: se va entera
            return tex;
        }
    }
}

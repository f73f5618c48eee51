using UnityEngine;

namespace Host
{
    /// <summary>
    /// Small helpers that make scene objects the way the Unity editor holds them. A path such as
    /// "MainMenu/MMQuitBtn/BtnBg" makes the missing objects along it below the parent (null for a new
    /// root) and places the last one at the given local position.
    /// </summary>
    public static class Make
    {
        public static GameObject Obj(Transform parent, string path, float x = 0f, float y = 0f)
        {
            Transform cur = parent;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur == null ? null : cur.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    if (cur != null) next.SetParent(cur, false);
                }
                cur = next;
            }
            cur.localPosition = new Vector3(x, y, 0f);
            return cur.gameObject;
        }

        public static T Add<T>(Transform parent, string path, float x = 0f, float y = 0f) where T : Component, new()
        {
            return Obj(parent, path, x, y).AddComponent<T>();
        }

        public static SpriteRenderer Sr(Transform parent, string path, float x = 0f, float y = 0f, Sprite sprite = null)
        {
            SpriteRenderer sr = Add<SpriteRenderer>(parent, path, x, y);
            sr.sprite = sprite;
            return sr;
        }

        public static TextMesh Text(Transform parent, string path, float x = 0f, float y = 0f)
        {
            return Add<TextMesh>(parent, path, x, y);
        }

        /// <summary>A touch button: a SpriteRenderer and a BoxCollider2D of size w by h.</summary>
        public static GameObject Button(Transform parent, string path, float x, float y, float w, float h)
        {
            GameObject go = Obj(parent, path, x, y);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            return go;
        }

        public static Camera UICamera()
        {
            GameObject go = Obj(null, "UICamera");
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 2.7f;
            return cam;
        }

        /// <summary>Sprites named prefix0, prefix1, ...</summary>
        public static Sprite[] Sprites(string prefix, int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = new Sprite(prefix + i);
            return s;
        }
    }
}

// Stand-in for Unity's engine: UnityEngine.Camera. It renders nothing; it maps between world and
// screen points from its transform (looking along local +z) and Screen.width and Screen.height.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        private const float nearClipPlane = 0.3f;

        private float aspect => (float)Screen.width / Screen.height;
        private float halfHeightAtOne => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : halfHeightAtOne * local.z;
            float ndcX = local.x / (halfH * aspect);
            float ndcY = local.y / halfH;
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float ndcX = position.x / Screen.width * 2f - 1f;
            float ndcY = position.y / Screen.height * 2f - 1f;
            float halfH = orthographic ? orthographicSize : halfHeightAtOne * position.z;
            Vector3 local = new Vector3(ndcX * halfH * aspect, ndcY * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }
}

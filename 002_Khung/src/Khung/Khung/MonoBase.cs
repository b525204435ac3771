/*
 * Base for scene scripts: the lifecycle hooks are protected virtual, and the per-frame OnUpdate
 * runs only when a subclass overrides IsUpdate to true.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 场景物体脚本基类
    /// </summary>
    public class MonoBase : MonoBehaviour
    {
        protected virtual bool IsUpdate => false;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        private void Update()
        {
            // IsUpdate is read every frame, so a subclass can switch updating on and off at run
            // time.
            if (IsUpdate) OnUpdate();
        }

        public virtual void OnUpdate()
        {
        }
    }
}

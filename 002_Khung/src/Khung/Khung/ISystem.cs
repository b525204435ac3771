/*
 * Declares the Init, Enter and Exit calls each subsystem provides, plus a separate per-frame
 * OnUpdate hook.
 */
namespace Framework
{
    /// <summary>
    /// 子系统接口（由SystemModule反射创建）
    /// </summary>
    public interface ISystem
    {
        void Init();

        void Enter();

        void Exit();
    }

    /// <summary>
    /// 每帧更新接口（由GameEntry驱动）
    /// </summary>
    public interface IUpdateComponent
    {
        void OnUpdate();
    }
}

/*
 * Finds every concrete IConfig implementation in IConfig's assembly by reflection, creates it with
 * its parameterless constructor and calls Init, in the order GetTypes returns.
 */
using System;

namespace Framework
{
    /// <summary>
    /// 配置模块：初始化所有配置表
    /// </summary>
    public class ConfigModule : ModuleBase
    {
        public void ConfigInit()
        {
            foreach (Type t in typeof(IConfig).Assembly.GetTypes())
            {
                if (t.IsAbstract || !typeof(IConfig).IsAssignableFrom(t)) continue;
                (Activator.CreateInstance(t) as IConfig).Init();
            }
        }
    }
}

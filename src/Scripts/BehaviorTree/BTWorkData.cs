using System.Collections.Generic;

/// <summary>
/// 行为树的工作数据: 每个实体一份, 保存树上各节点的运行上下文
/// </summary>
public class BTWorkData
{
    //节点唯一id -> 该节点在这份数据上的上下文
    internal Dictionary<int, object> contexts = new Dictionary<int, object>();

    public T As<T>() where T : BTWorkData
    {
        return (T)this;
    }
}

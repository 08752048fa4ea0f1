namespace BrinoRel.IFSprite
{
    /// <summary>
    /// 排序对象的类型
    /// Mesh: 网格渲染的角色(Spine猫咪), 先按X排好作为参照;
    /// Sprite: 其它对象(家具等), 按与角色的前后关系插入
    /// </summary>
    public enum ObjectType
    {
        Sprite,
        Mesh,
    }
}

namespace EditMyBlocks
{
    /// <summary>
    /// Type of a block property, stored in the block XML by name (see ClassProperty.ToTypeEnum).
    /// </summary>
    public enum TypeEnum
    {
        Expression = 0,
        Variable = 1,
        Enum = 2,
        EnumMulti = 3,
        Int64 = 4,
        Bool = 5,
    }
}

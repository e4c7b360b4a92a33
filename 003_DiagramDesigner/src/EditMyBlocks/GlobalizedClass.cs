namespace EditMyBlocks
{
}

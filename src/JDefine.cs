namespace JDefine
{
}

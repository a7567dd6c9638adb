namespace braroNix
{
}

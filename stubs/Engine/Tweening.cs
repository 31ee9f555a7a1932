// Stand-in for DG.Tweening, a tween library: MenuScript names the namespace and calls nothing in it.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}

// Stand-in for DOTween: only the namespace, since the game imports it but calls nothing from it.
namespace DG.Tweening { }

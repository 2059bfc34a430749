namespace UnityGame.Obrarex
{
    /// <summary>
    /// One in-game screen. ShowUI activates the object before ShowEvent runs, so a screen may start
    /// coroutines or Invoke there; HideUI runs HideEvent while the object is still active.
    /// </summary>
    public class IGameUISystem : IGameItem
    {
        public void ShowUI()
        {
            gameObject.SetActive(true);
            ShowEvent();
        }

        public void HideUI()
        {
            HideEvent();
            gameObject.SetActive(false);
        }

        public virtual void ShowEvent()
        {

        }

        public virtual void HideEvent()
        {

        }

        public override void Pause()
        {

        }

        public override void Resume()
        {

        }
    }
}

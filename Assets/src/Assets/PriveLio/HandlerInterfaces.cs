// The handler contract the scene engine calls on every scene and popup (DoDataExchange, then OnEnter…; OnLeave… when left).
public interface IHandlerBase
{
	void DoDataExchange();
}

public interface IGameScene
{
	void OnEnterScene(object param);
	void OnLeaveScene();
}

public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

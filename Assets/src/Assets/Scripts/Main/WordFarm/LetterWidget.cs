using UnityEngine;
using Holoville.HOTween;
using TMPro;

[RequireComponent(typeof(BoxCollider))]
public class LetterWidget : BMRecycler
{
	public tk2dSprite bg;
	public TextMeshPro letterText;

	private const float TILE_SIZE = 1.6f;

	private BoxCollider boxcol;
	private int idx;
	private string letter = string.Empty;
	private bool isPick = false;

	private Color bgClr = Color.white;
	private Color fontClr = new Color(0.2901961f, 0.16862746f, 0.105882354f, 1f);
	private Color pickBgClr = new Color(53/255f, 188/255f, 36/255f);
	private Color wrongBgClr = new Color(1f, 0.35f, 0.35f);

	public bool IsPick { get { return isPick; } }
	public int Idx { get { return idx; } }
	public string Letter { get { return letter; } }

	void Awake()
	{
		boxcol = GetComponent<BoxCollider>();
		boxcol.size = new Vector3(TILE_SIZE, TILE_SIZE, 0.2f);
		bg.transform.localPosition = Vector3.zero;
		letterText.transform.localPosition = new Vector3(0f, 0f, -0.1f);
	}

	// isTouch : the wheel's tiles take the drag, the small copies on a level button do not
	public void Init(int _idx, string _letter, bool isTouch = true)
	{
		HOTween.Kill(transform);

		idx = _idx;
		letter = _letter;
		isPick = false;

		transform.localScale = Vector3.one;
		boxcol.enabled = isTouch;

		bg.SetSprite("img_letter");
		SetColor(fontClr, bgClr);
		letterText.text = letter;
	}

	public void SetColor(Color font, Color bgColor)
	{
		HOTween.Complete(bg);
		letterText.color = font;
		bg.color = bgColor;
	}

	public void ShowLetter(float delay)
	{
		transform.localScale = Vector3.zero;
		Sequence seq = new Sequence();
		seq.AppendInterval(delay);
		seq.Append(HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
		seq.Play();
	}

	public void ShowClearLetter()
	{
		isPick = false;
		boxcol.enabled = false;
		HOTween.Complete(transform);
		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).OnComplete(() => {
			gameObject.SetActive(false);
		}));
	}

	public void MoveLetter(Vector3 pos)
	{
		HOTween.Complete(transform);
		HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseOutBack));
	}

	public void PickDownLetter()
	{
		isPick = true;
		SetColor(Color.white, pickBgClr);
		HOTween.Complete(transform);
		transform.localScale = Vector3.one;
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one * 1.15f));
	}

	public void PickUpLetter()
	{
		isPick = false;
		SetColor(fontClr, bgClr);
		HOTween.Complete(transform);
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one));
	}

	public void WrongLetter()
	{
		PickUpLetter();
		HOTween.Complete(transform);

		bg.color = wrongBgClr;
		HOTween.To(bg, 0.3f, new TweenParms().Prop("color", bgClr));

		Vector3 pos = transform.localPosition;
		Sequence seq = new Sequence();
		seq.Append(HOTween.To(transform, 0.05f, new TweenParms().Prop("localPosition", pos + new Vector3(0.15f, 0f, 0f))));
		seq.Append(HOTween.To(transform, 0.05f, new TweenParms().Prop("localPosition", pos - new Vector3(0.15f, 0f, 0f))));
		seq.Append(HOTween.To(transform, 0.05f, new TweenParms().Prop("localPosition", pos)));
		seq.Play();
	}
}

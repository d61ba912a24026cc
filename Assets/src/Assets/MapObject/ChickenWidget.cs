using UnityEngine;
using Holoville.HOTween;
using TMPro;

// One chicken of the egg game: its word, tapped through its BoxCollider.
[RequireComponent(typeof(BoxCollider))]
public class ChickenWidget : MonoBehaviour {

	public TextMeshPro wordText;
	public tk2dSprite chicken;
	public tk2dSprite check;
	private string word;

	public string Word
	{
		get { return word; }
	}

	void Awake()
	{
		GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 1f);
	}

	public void Init(string _word)
	{
		word = _word;
		wordText.text = word;
		chicken.SetSprite("obj_chicken");
		check.gameObject.SetActive(false);
	}

	public void Check(bool isAnswer)
	{
		if (isAnswer)
		{
			check.SetSprite("obj_correct");
			chicken.SetSprite("obj_chicken_egg");
		}
		else
		{
			check.SetSprite("obj_wrong");
			chicken.SetSprite("obj_chicken_wrong");
		}

		HOTween.Complete("chickenCheck");

		check.transform.localScale = Vector3.one * 1.5f;
		check.gameObject.SetActive(true);
		Sequence sequence = new Sequence(new SequenceParms().Id("chickenCheck").OnComplete(() =>
		{
			check.gameObject.SetActive(false);
		}));
		sequence.Append(HOTween.To(check.transform, 1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack)));
		sequence.Append(HOTween.To(check.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.zero)));

		sequence.Play();
	}
}

using UnityEngine;

/// <summary>
/// Lays the track from its own position along its forward as a tree: a junction holds one branch
/// per exit, kept segmentsAhead deep in front of the player's piece. Pieces further behind than
/// segmentsBehind and branches not taken are destroyed. Categories follow each other, each for its
/// count of pieces (the tutorial one first while the tutorial is on), and repeat.
/// </summary>
public class SegmentsGenerator : MonoBehaviour
{
	private static SegmentsGenerator _instance = null;
	public static SegmentsGenerator Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SegmentsGenerator)) as SegmentsGenerator;
			return _instance;
		}
	}

	public SegmentCategory tutorialCategory;
	public SegmentCategory[] categories;
	public int segmentsAhead = 4;
	public int segmentsBehind = 1;

	public SegmentCategory CurrentPlayerCategory { get; private set; }

	private Segment root, current;
	private bool withTutorial;

	private void Start()
	{
		if (root == null)
			Reset();
	}

	/// <summary>
	/// Removes the whole track and lays a fresh one from the start.
	/// </summary>
	public void Reset()
	{
		Remove(root);
		withTutorial = DataManager.Instance != null && DataManager.Instance.isTutorialOn && tutorialCategory != null && tutorialCategory.segments.Length > 0;
		current = null;
		root = Spawn(null, 0);
		CurrentPlayerCategory = root.category;
		Fill(root, segmentsAhead);
	}

	/// <summary>
	/// Keeps the player's way open in front of him (after a respawn).
	/// </summary>
	public void PerformSegmentsCapacityCheck()
	{
		if (root == null)
			Reset();
		else
			Fill(current != null ? current : root, segmentsAhead);
	}

	/// <summary>
	/// At the player's junction, keeps the branch of exit index and drops the others.
	/// </summary>
	public void ChoosePath(int index)
	{
		if (current != null && index < current.next.Length)
			ChoosePath(current, index);
	}

	internal void EnteredSegment(Segment segment, GameObject player)
	{
		if (segment.previous != null)
			ChoosePath(segment.previous, System.Array.IndexOf(segment.previous.next, segment));

		Segment oldest = segment;
		for (int i = 0; i < segmentsBehind && oldest.previous != null; i++)
			oldest = oldest.previous;
		for (Segment child = oldest, gone = oldest.previous; gone != null; child = gone, gone = gone.previous)
		{
			ChoosePath(gone, System.Array.IndexOf(gone.next, child));
			Destroy(gone.gameObject);
		}
		oldest.previous = null;
		root = oldest;

		if (current == null || segment.category != CurrentPlayerCategory)
		{
			CurrentPlayerCategory = segment.category;
			player.SendMessage("UpdateCategoryParams", CurrentPlayerCategory);
		}
		current = segment;
		Fill(segment, segmentsAhead);
	}

	private void ChoosePath(Segment segment, int index)
	{
		segment.chosenPath = index;
		for (int i = 0; i < segment.next.Length; i++)
		{
			if (i != index)
			{
				Remove(segment.next[i]);
				segment.next[i] = null;
			}
		}
	}

	private void Fill(Segment segment, int depth)
	{
		if (depth == 0)
			return;
		for (int i = 0; i < segment.next.Length; i++)
		{
			if (segment.chosenPath >= 0 && i != segment.chosenPath)
				continue;
			if (segment.next[i] == null)
				segment.next[i] = Spawn(segment, i);
			Fill(segment.next[i], depth - 1);
		}
	}

	private Segment Spawn(Segment parent, int exit)
	{
		int index = parent == null ? 0 : parent.index + 1;
		int inCategory;
		SegmentCategory category = CategoryAt(index, out inCategory);
		Segment prefab = category.segments[category.inOrder ? inCategory % category.segments.Length : Random.Range(0, category.segments.Length)];
		Transform at = parent == null ? transform : parent.NextSegmentPoints[exit];

		Segment segment = (Segment)Instantiate(prefab, at.position, at.rotation);
		segment.gameObject.SetActive(true);
		segment.transform.parent = transform;
		segment.category = category;
		segment.index = index;
		segment.previous = parent;
		segment.next = new Segment[segment.NextSegmentPoints.Count];
		return segment;
	}

	private SegmentCategory CategoryAt(int index, out int inCategory)
	{
		if (withTutorial)
		{
			if (index < tutorialCategory.count)
			{
				inCategory = index;
				return tutorialCategory;
			}
			index -= tutorialCategory.count;
		}
		int i = 0;
		while (index >= Mathf.Max(1, categories[i].count))
		{
			index -= Mathf.Max(1, categories[i].count);
			i = (i + 1) % categories.Length;
		}
		inCategory = index;
		return categories[i];
	}

	// Destroys the piece and every piece after it.
	private void Remove(Segment segment)
	{
		if (segment == null)
			return;
		foreach (Segment next in segment.next)
			Remove(next);
		Destroy(segment.gameObject);
	}
}

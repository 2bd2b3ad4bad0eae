// Stand-in for the UI kit's sprites and text (EZ GUI / SpriteManager 2 style), global namespace.
// The engine renders nothing: a sprite keeps its frame, size, colour and whether it is hidden.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class SpriteRoot : MonoBehaviour
{
	protected bool m_hidden;
	public float width;
	public float height;
	public Color color = Color.white;

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

public abstract class AutoSpriteBase : SpriteRoot
{
	public enum PlayType
	{
		FORWARD,
		REVERSE,
		PING_PONG,
		DISABLE
	}

	public int defaultAnim;
	public int currentAnim;
	public int currentFrame;

	public void PlayAnim(int index)
	{
		currentAnim = index;
		currentFrame = 0;
	}

	public void PlayAnim(int index, int frame)
	{
		currentAnim = index;
		currentFrame = frame;
	}

	public void PlayAnim(PlayType type, int frame)
	{
		currentFrame = frame;
	}
}

public class PackedSprite : AutoSpriteBase
{
	public float truncateRight = 1f;

	public void TruncateRight(float pct)
	{
		truncateRight = pct;
	}
}

public class SimpleSprite : SpriteRoot
{
	public Texture2D texture;

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
	}

	public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixelDimensions)
	{
		SetSize(w, h);
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public const float LINE_HEIGHT = 0.3f;
	public const float CHAR_WIDTH = 0.15f;

	private string m_text = "";
	private bool m_hidden;

	public string Text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	// The text block runs right and down from its position, a line per line of text.
	public Vector3 TopLeft
	{
		get { return transform.position; }
	}

	public Vector3 BottomRight
	{
		get
		{
			string[] lines = m_text.Split('\n');
			int longest = 0;
			foreach (string l in lines)
				longest = Mathf.Max(longest, l.Length);
			return transform.position + new Vector3(longest * CHAR_WIDTH, -lines.Length * LINE_HEIGHT, 0f);
		}
	}
}

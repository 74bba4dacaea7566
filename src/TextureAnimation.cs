/*
 * Plays a sprite-sheet animation by moving the main texture's offset across a grid of frames at
 * fps frames per second, either in order or by random jumps. Start picks the first cell, Update
 * advances it by elapsed time while play is set, and UpdateTextureCoord turns the cell index into
 * an offset.
 */
using UnityEngine;

[System.Serializable]
public class TextureAnimation : MonoBehaviour 
{
	public int colCount = 4;
	public int rowCount = 4;
	
	public int rowNumber = 0;
	public int colNumber = 0;
	
	public Vector2 frameSize;
	
	public int totalCells = 4;
	public int fps = 10;
	public Vector2 offset;
	
	public bool loop = true;
	public bool play = true;
	public bool random = false;
	
	protected float animInterval;
	protected float timeSinceLastAnimFrame;
	protected int curAnimIndex;
	protected int oldAnimIndex;
	
	public virtual void Start()
	{
		animInterval = 1f/fps;
		timeSinceLastAnimFrame = 0;
		curAnimIndex = 0;
		if(random)
		{
			int randValue = (int)(Random.value * 100);
			curAnimIndex = randValue % totalCells;	
		}
		UpdateTextureCoord();
	}
	
	public virtual void Pause( bool pause )
	{
		play = !pause;	
	}
	
	public virtual void Update()
	{
		if(play)
			UpdateAnim(Time.deltaTime);
	}
	
	public virtual void UpdateAnim(float timeDelta)
	{
		timeSinceLastAnimFrame += timeDelta;
		
		if(timeSinceLastAnimFrame >= animInterval)
		{
			oldAnimIndex = curAnimIndex;
			if(random)
			{
				int randValue = (int)(Random.value * 100);
				// The jump is between 1 and totalCells-1, so with loop set the wrapped cell never
				// equals the current one.
				curAnimIndex += randValue % (totalCells-1) + 1;
				
				timeSinceLastAnimFrame = 0;
			}
			else
			{
				float nIntervals = timeSinceLastAnimFrame/animInterval;
				// Truncation advances only whole frames; for example, 0.25 s at 0.1 s per frame
				// moves from cell 0 to cell 2.
				curAnimIndex = (int)(curAnimIndex + nIntervals);
				timeSinceLastAnimFrame -= (nIntervals*animInterval);
			}
			if(curAnimIndex >= totalCells)
			{
				if(loop)
					curAnimIndex %= totalCells;
				else
					curAnimIndex = totalCells-1;
			}
			
			if(oldAnimIndex != curAnimIndex)
				UpdateTextureCoord();
		}	
	}
	
	public virtual void UpdateTextureCoord()
	{
		int colNum = curAnimIndex % colCount;
		int rowNum = curAnimIndex / colCount;
		// Rows are counted down from the top; with frameSize 0.25 and 4 columns, cell 5 gives
		// offset (0.25, 0.5).
		offset = new Vector2((colNum+colNumber)*frameSize.x,1 - frameSize.y - (rowNum+rowNumber)*frameSize.y);
		renderer.material.SetTextureOffset("_MainTex",offset);
	}
}

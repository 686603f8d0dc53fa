/*
 * Plays a flip-book animation on a cBasic2DObject by swapping its texture each update to a frame
 * named from a base name and a zero-padded index. Update runs UpdateTexture, which moves the frame
 * forward while playing, rewinds it when stopped and holds it when paused, then reapplies the
 * current frame through the inherited TextureName setter. Play, Stop and Pause each leave exactly
 * one of three flags set, and SetLoop decides whether reaching the end wraps or stops.
 */
using System;
using Microsoft.Xna.Framework;

public class cAnimationReal2D : cBasic2DObject
{
	
	private int animationPlayOffset;
	private animLimits animationLimits;
	private int actualAnimation;
	private string baseTextureName;
	private float speed;
	
	private float timeController;
	
	private bool play;
	private bool stop;
	private bool pause;
	private bool loop;
	
	private bool ended;			
	
	private string prefijo;
	private string numTexString;
	
	public cAnimationReal2D(cBase baseVariable, 
	                        string name, 
	                        animLimits limits, 
	                        Vector2 pos,
	                        Vector2 sca, 
	                        int RQG,
	                        bool dictionary)
		: base(baseVariable, name, pos, sca, RQG, dictionary)
	{
		baseTextureName = name;
		
		animationLimits = limits;
		
		// Limits are read as X = first frame, Y = end frame (not shown, see UpdateTexture) and Z =
		// speed.
		speed = animationLimits.Z;
		actualAnimation = animationLimits.X;
		animationPlayOffset = 1;
	}
	
	public int ActualAnimation
	{
		get{return actualAnimation;}
		set{actualAnimation = value;}
	}
	
	public int AnimationPlayOffset
	{
		get{return animationPlayOffset;}
		set{animationPlayOffset = value;}
	}
	
	public string BaseTextureName
	{
		get{return baseTextureName;}
		set{baseTextureName = value;}
	}
	
	#region vida
	private void UpdateTexture()
	{
		if(play)
		{
			ended = false;
			// Dividing by the step keeps the frame rate: if speed*FSpeed adds 250 per update, a
			// step of 1 advances one frame every 4 updates and a step of 2 advances two frames
			// every 8.
			timeController += speed*dBase.FSpeed/animationPlayOffset;					
			
			if(timeController >= 1000)
			{
				// The accumulator is reset to 0 rather than reduced by 1000, so any overshoot is
				// dropped.
				timeController = 0;
				actualAnimation += animationPlayOffset;
				
				// With limits (0,15,15) frames 0 to 14 are shown; reaching 15 wraps to 0 and
				// raises ended until the next playing update clears it.
				if(actualAnimation >= animationLimits.Y)
				{
					actualAnimation = animationLimits.X;
					ended = true;
					
					if(!loop)
						Stop();
				}
			}			
		}
		else if(stop)
		{			
			timeController = 0;
			actualAnimation = animationLimits.X;
		}
		else if(pause)
		{
			timeController = 0;						
		}
		
		
		SetTextureByIndex(actualAnimation);
	}
	
	private void SetTextureByIndex(int index)
	{
		// Pads to four digits: index 7 gives base + "_0007", 42 gives "_0042", 1234 gives "_1234".
		prefijo = "_";
		
		if(index < 10)
			prefijo = "_000";
		else if(index < 100)
			prefijo = "_00";
		else if(index < 1000)
			prefijo = "_0";
		
		numTexString = Convert.ToString(index);
		
		prefijo = baseTextureName + prefijo + numTexString;
		
		TextureName = prefijo;
	}
	#endregion
	
	#region animation
	public animLimits AnimationLimits
	{
		get{return animationLimits;}
		set
		{
			// Assigning limits equal to the current ones keeps the playing frame; only a change
			// rewinds to X and takes the new speed.
			if(animationLimits != value)
			{
				animationLimits = value;
				actualAnimation = animationLimits.X;
				speed = animationLimits.Z;
			}
		}
	}
	
	public void Play()
	{
		play = true;
		stop = false;
		pause = false;
	}
	
	public void Stop()
	{
		play = false;
		stop = true;
		pause = false;
	}
	
	public void Pause()
	{
		play = false;
		stop = false;
		pause = true;
	}
	
	public void SetLoop(bool l)
	{
		loop = l;
	}
	
	public bool GetEndState()
	{
		return ended;
	}
	
	public bool IsPlaying()
	{
		return play;
	}
	
	//-------------------------------------------------
	public void Update()
	{
		UpdateTexture();						
	}
	#endregion
}

/*
 * Draws one textured sprite whose position and size are given in a 1024 by 768 virtual space and
 * scaled at draw time to the real resolution or to a camera viewport. The texture is looked up by
 * name either in the shared texture dictionary or through the content manager with the base's
 * prefix, both in load at construction and whenever TextureName is assigned. Position2D keeps the
 * previous value so Direction2D can report the latest displacement.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

public class cBasic2DObject : cMovable2D
{
	private string textureName;
	private Texture2D texture;
	private bool relativeToCamera;
	private bool useDictionary;
	protected Vector2 originalPosition;
	protected Vector2 originalScale;
	private Vector2 lastPosition;
	private bool falloEnTextura;
		
	private Vector2 realScale;
	private Vector2 realPosition;
	private Rectangle destinationRect;
	private Color color;
	private Vector2 origin;
	private Vector2 actualResolution;
	private Vector2 positionOffset;
	private Vector2 actualPosition2D;
	private Vector2 cameraPosition;
	private float cameraDivisorX, cameraDivisorY;
	
	public cBasic2DObject(	cBase baseVariable, 
	                      	string name, 
	                      	Vector2 pos,
	                      	Vector2 sca,
	                      	int RQG2D,
	                      	bool dictionary)
		: base(baseVariable, RQG2D, name)
	{	
		dBase = baseVariable;
		useDictionary = dictionary;
		
		load(name);
		
		originalPosition = pos;
		originalScale = sca;
		scale2D = sca;
		Position2D = pos;
		// Overwrites the previous position the setter just stored, so Direction2D starts at zero.
		lastPosition = pos;
		relativeToCamera = false;	
	}
		
	public void load(string baseName)
	{
		if(useDictionary)
		{
			textureName = baseName;			
			// Draw skips the sprite while texture is null, which covers a name that is not in the
			// dictionary.
			dBase.TextureDictionary.TryGetValue(textureName, out texture);
		}
		else
		{
			textureName = dBase.TexturePrefix + baseName;		
			texture = dBase.ContentManager.Load<Texture2D>(textureName);
		}
	}
	public Vector2 Direction2D
	{
		get{return Position2D-lastPosition;}
	}
	
	public bool UseDictionary
	{
		get{return useDictionary;}
		set{useDictionary = value;}
	}
	
	public bool RelativeToCamera
	{
		get{return relativeToCamera;}
		set{relativeToCamera = value;}
	}
	
	
	public Texture2D Texture
	{
		get{return texture;}
		set{texture = value;}
	}
	
	public string TextureName
	{
		get{return textureName;}
		set
		{					
			if(useDictionary)
			{
				textureName = value;			
				
				if(!dBase.TextureDictionary.TryGetValue(textureName, out texture))
				{
					// The flag is only set here; texture keeps whatever the lookup returned.
					falloEnTextura = true;
				}
			}
			else
			{
				textureName = dBase.TexturePrefix + value;		
				texture = dBase.ContentManager.Load<Texture2D>(textureName);
			}
		}
	}
	
	
	
	public override Vector2 Position2D
	{
		get{return position2D;}
		// Every assignment, including += from callers, shifts the old value into lastPosition, so
		// Direction2D reflects only the latest change.
		set{lastPosition = position2D; position2D = value;}
	}
	
	public override void Draw(cDrawMode mode, Effect effect)
	{
		// Fading also serves as the alpha of the draw colour, so a fade of zero or less draws
		// nothing.
		if(Fading > 0)
		{
			actualResolution = dBase.Basics.RealResolution;
			positionOffset = Vector2.Zero;
			
			// A view index other than -1 maps the sprite into that camera's viewport instead of
			// the full screen.
			if(ViewIndex != -1)
			{
				actualResolution = dBase.SceneManager3D.GetCamera(ViewIndex).ViewportSize;
				positionOffset = dBase.SceneManager3D.GetCamera(ViewIndex).ViewportPosition;
			}
			
			actualPosition2D = Position2D;
			
			if(relativeToCamera) 
			{
				cameraDivisorX = 1.5f * dBase.Basics.ResolutionAspectRatio;
				cameraDivisorY = 1.5f;
				cameraPosition = new Vector2(dBase.SceneManager3D.ActualCamera.Position.X + 512, dBase.SceneManager3D.ActualCamera.Position.Y + 384);
				cameraPosition = new Vector2(cameraPosition.X / cameraDivisorX, cameraPosition.Y / cameraDivisorY);								
				actualPosition2D -= cameraPosition;
			}
			
			realScale = new Vector2((actualResolution.X*scale2D.X/1024), (actualResolution.Y*scale2D.Y/768));
			// Y is divided by -768, so larger Y moves up the screen, and half the size is
			// subtracted to centre the sprite: at 1280x720 with scale (128,128) and position
			// (512,-384), realScale is (160,120) and the top-left is (640,360)-(80,60) =
			// (560,300), centred on screen.
			realPosition = positionOffset + new Vector2(actualResolution.X*actualPosition2D.X/1024, (actualResolution.Y*actualPosition2D.Y/-768)) - realScale/2;
			// The int casts drop fractional pixels.
			destinationRect = new Rectangle((int)(realPosition.X), (int)realPosition.Y, (int)realScale.X, (int)realScale.Y);
			//----------
			color = new Color(diffuseColor.X, diffuseColor.Y, diffuseColor.Z, Fading);
			// With a zero origin SpriteBatch rotates the sprite about its top-left corner rather
			// than its centre.
			origin = Vector2.Zero;
			
			if(texture != null)
			{
				dBase.SpriteBatch.Draw(texture,  												//texture
				                       destinationRect, 										//destinationRectangle
				                       null,													//sourceRectangle  			
				                       color,													//color
				                       Rotation2D.X, 											//rotation
				                       origin, 													//origin
				                       SpriteEffects.None, 														//effects
				                       0);														//depth
			}
		}
	}	
}

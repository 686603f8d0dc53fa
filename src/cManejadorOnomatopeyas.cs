/*
 * Shows short popup words with sounds: a pool of 22 cOnomatopeya objects is reused in round-robin
 * order, and eleven sounds are loaded once and picked by the cSonido value passed in.
 * NuevaOnomatopeya calls NuevaVibracion, plays the chosen sound and activates the next pooled
 * popup at a random offset from the given position. UpdateIA forwards the per-frame update to each
 * pooled popup, and Reset resets them and stops every sound.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

public class cManejadorOnomatopeyas
{
	/// <summary>
	/// Each member selects exactly one of the eleven sounds in NuevaOnomatopeya's switch.
	/// </summary>
	public enum cSonido
	{
		s_onomatopeyaGenerico,
		s_1Puntos,
		s_5Puntos,
		s_10Puntos,
		s_15Puntos,
		s_20Puntos,
		s_25Puntos,
		s_combo,
		s_superCombo,
		s_megaCombo,
		s_ultraCombo
	}
	 
	private cBase dBase;
	private List<cOnomatopeya> OnomatopeyaList = new List<cOnomatopeya>();
	private int ultimaOnomatopeyaActivada;
	
	
		
	private cSound sonido_1Puntos;
	private cSound sonido_5Puntos;
	private cSound sonido_10Puntos;
	private cSound sonido_15Puntos;
	private cSound sonido_20Puntos;
	private cSound sonido_25Puntos;
	private cSound sonido_combo;
	private cSound sonido_superCombo;
	private cSound sonido_megaCombo; 
	private cSound sonido_ultraCombo;
	private cSound sonido_onomatopeyaGenerico;
	
	public cManejadorOnomatopeyas(cBase baseVariable, SceneNode mainNode)
	{
		dBase = baseVariable;
		
		//Cargamos onomtopeyas
		for(int a=0;a<22;a++)
		{
			OnomatopeyaList.Add(new cOnomatopeya(baseVariable, mainNode));
		}
		
		//Cargamos sonidos
		sonido_1Puntos = new cSound(baseVariable, "sonido_1Puntos");
		sonido_5Puntos = new cSound(baseVariable, "sonido_5Puntos");
		sonido_10Puntos = new cSound(baseVariable, "sonido_10Puntos");
		sonido_15Puntos = new cSound(baseVariable, "sonido_15Puntos");
		sonido_20Puntos = new cSound(baseVariable, "sonido_20Puntos");
		sonido_25Puntos = new cSound(baseVariable, "sonido_25Puntos");
		sonido_combo = new cSound(baseVariable, "sonido_combo");
		sonido_superCombo = new cSound(baseVariable, "sonido_superCombo");
		sonido_megaCombo = new cSound(baseVariable, "sonido_megaCombo");  
		sonido_ultraCombo = new cSound(baseVariable, "sonido_ultraCombo");
		sonido_onomatopeyaGenerico = new cSound(baseVariable, "sonido_onomatopeyaGenerico");
		                                       
	}
	
	/// <summary>
	/// The ring index is not reset, so the next popup continues from the slot after the last one
	/// used.
	/// </summary>
	public void Reset()
	{
		for(int a=0; a<OnomatopeyaList.Count; a++)
		{
			OnomatopeyaList[a].Reset();
		}
	   
        sonido_1Puntos.Stop();
		sonido_5Puntos.Stop();
		sonido_10Puntos.Stop();
		sonido_15Puntos.Stop();
		sonido_20Puntos.Stop();
		sonido_25Puntos.Stop();
		sonido_combo.Stop();
		sonido_superCombo.Stop();
		sonido_megaCombo.Stop();
		sonido_ultraCombo.Stop();
		sonido_onomatopeyaGenerico.Stop();
	}
	
	private Vector2 GetPositionAleatoriaParaOnomatopeya()
	{
		// The 0-100 roll is split into four equal bands, each picking one axis direction, and tam
		// is the distance, 150 to 300: a roll of 60 with tam 200 gives (0, 200).
		float angle = dBase.Randomizer.GetRandomFloat(0, 100);
		float tam = dBase.Randomizer.GetRandomFloat(150, 300);
		
		if(angle < 25f)
			return new Vector2(tam,0);
		else if(angle < 50f)
			return new Vector2(-tam,0);
		else if(angle < 75f)
			return new Vector2(0,tam);
		else
			return new Vector2(0,-tam);
	}
	
	public void NuevaOnomatopeya(Vector2 pos, string textureName, cSonido sonidoType, int probabilidad, float tiempoMantenimiento = 0f)
	{
		// Requests at cGenericMovable.POSICIONATOMARPORCULO2D are ignored entirely: no vibration,
		// no sound and no pool slot used.
		if(pos != cGenericMovable.POSICIONATOMARPORCULO2D)
		{
			dBase.Input.NuevaVibracion(0.30f, false, 0.25f);
			  	         	
			// A cSonido value outside the declared members matches no case and plays nothing, but
			// the popup is still shown.
			switch(sonidoType)
			{              	
				case(cSonido.s_1Puntos):
			  		sonido_1Puntos.RestartAndPlay();
					break; 
				case(cSonido.s_5Puntos):
					sonido_5Puntos.RestartAndPlay();
					break;  
				case(cSonido.s_10Puntos):
					sonido_10Puntos.RestartAndPlay();
					break;    
				case(cSonido.s_15Puntos):
					sonido_15Puntos.RestartAndPlay();
					break;  
				case(cSonido.s_20Puntos):
					sonido_20Puntos.RestartAndPlay();
					break;  
				case(cSonido.s_25Puntos):
					sonido_25Puntos.RestartAndPlay();
					break; 
				case(cSonido.s_combo):
					sonido_combo.RestartAndPlay();
					break; 
				case(cSonido.s_superCombo):
					sonido_superCombo.RestartAndPlay();
					break;                						
				case(cSonido.s_megaCombo):
					sonido_megaCombo.RestartAndPlay();
					break;    						
				case(cSonido.s_ultraCombo):
					sonido_ultraCombo.RestartAndPlay();
					break; 
				case(cSonido.s_onomatopeyaGenerico):
					sonido_onomatopeyaGenerico.RestartAndPlay();
					break;				  					  						
			}

			// The popup is placed at the random axis offset from pos, and probabilidad and
			// tiempoMantenimiento are passed on unchanged.
			OnomatopeyaList[ultimaOnomatopeyaActivada].Activar(pos+GetPositionAleatoriaParaOnomatopeya(), textureName, probabilidad, tiempoMantenimiento);
			ultimaOnomatopeyaActivada++;
			// Wraps to slot 0 after slot 21.
			if(ultimaOnomatopeyaActivada >= OnomatopeyaList.Count)
				ultimaOnomatopeyaActivada = 0;
		}
	}
	
	public void UpdateIA()
	{
		for(int a=0; a<OnomatopeyaList.Count; a++)
		{
			OnomatopeyaList[a].UpdateIA();
		}
	}

}

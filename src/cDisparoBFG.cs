/*
 * Runs a pool of nine projectiles stored across parallel lists indexed by slot: speed, fast flag,
 * active flag, direction, life timer and animated sprite. NewDisparo fills the next slot in
 * round-robin order when the cooldown timer is at zero, choosing fast or slow stats. UpdateIA then
 * moves active shots and checks them against zombie ghosts; on a hit, or when their life runs out,
 * LanzarOnda turns them into energy waves and frees the slot. Free sprites are parked at
 * cGenericMovable.POSICIONATOMARPORCULO2D, and every timer advances only inside UpdateIA, so
 * cooldowns and lifetimes run down only while it is being called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

public class cDisparoBFG
{
	private cBase dBase;								
	private SceneNode dMainNode;
	
	private cTimer temporizadorEntreDisparos;
	private cTimer temporizadorForzandoDisparando;
	
	private int indiceUltimoDisparo;
	private float tiempoEntreDisparosRapido = 0.25f;
	private float tiempoEntreDisparosLento = 2;
	
	private Vector2 escalaDisparoRapido = new Vector2(130, 130);	
	private Vector2 escalaDisparoLento = new Vector2(310, 310);	
	
	private float velocidadDisparoRapido = 24;
	private float velocidadDisparoLento = 12;
	
	private List<float> listaVelocidades = new List<float>();
	private List<bool> listaDisparosRapidos = new List<bool>();
	
	private List<bool> listaDisparosActivos = new List<bool>();
	private List<Vector2> listaDirecciones = new List<Vector2>();
	private List<cTimer> listaTemporizadoresVida = new List<cTimer>();
	
	
	private List<cAnimation2D> listaDisparos = new List<cAnimation2D>();
	
	public cDisparoBFG(cBase baseVariable, SceneNode mainNode)
	{
		dBase = baseVariable;
		dMainNode = mainNode;
		
		temporizadorForzandoDisparando = new cTimer(dBase);
		temporizadorEntreDisparos = new cTimer(dBase);
		
		// Each parallel list gets one entry per slot here, and the indices used later depend on
		// all of them keeping the same length.
		for(int a=0; a<9; a++)
		{			
			listaVelocidades.Add(1);
			listaDisparosRapidos.Add(true);
			
			listaDisparosActivos.Add(false);
			listaDirecciones.Add(Vector2.Zero);
			
			listaDisparos.Add(new cAnimation2D(dBase, dMainNode, "Otras/planoNormal", "disparoBFG", new animLimits(0,15,15), cGenericMovable.POSICIONATOMARPORCULO2D, new Vector2(120, 120), 1, true));			
			listaTemporizadoresVida.Add(new cTimer(dBase));											
		}		
	}
	#region forzando disparo
	public bool ForzandoDisparando
	{
		// Stays true until the 0.5 loaded by each accepted NewDisparo runs down.
		get{return !temporizadorForzandoDisparando.GetZero();}
	}
	#endregion

	#region nueva bala	
	public void NewDisparo(bool rapido, Vector2 origin, Vector2 direction)
	{
				
		// Calls during the cooldown are dropped, not queued: after a fast shot the next is
		// accepted once 0.25 has run down, after a slow one 2.
		if(temporizadorEntreDisparos.GetZero())
		{
			if(rapido)
				temporizadorEntreDisparos.ActualTime = tiempoEntreDisparosRapido;
			else
				temporizadorEntreDisparos.ActualTime = tiempoEntreDisparosLento;
			
			//---------------------
			listaDisparosRapidos[indiceUltimoDisparo] = rapido;
			
			if(rapido)
			{						
				listaVelocidades[indiceUltimoDisparo] = velocidadDisparoRapido;
				listaDisparos[indiceUltimoDisparo].Scale2D = escalaDisparoRapido;
			}
			else
			{															
				listaVelocidades[indiceUltimoDisparo] = velocidadDisparoLento;
				listaDisparos[indiceUltimoDisparo].Scale2D = escalaDisparoLento;
			}
			//---------------------
			listaDisparos[indiceUltimoDisparo].Position2D = origin+40*direction;
			listaDirecciones[indiceUltimoDisparo] = direction;
			float tolerancia = 0.04f;
			// Each component gets a random nudge between -0.04 and +0.04, so (1,0) can become
			// (0.97,0.03); the result is not renormalised, so speed changes slightly too.
			listaDirecciones[indiceUltimoDisparo] += new Vector2(-tolerancia+dBase.Randomizer.GetRandomFloat(0,2*tolerancia), -tolerancia+dBase.Randomizer.GetRandomFloat(0,2*tolerancia));
			
			//---------------------
			listaTemporizadoresVida[indiceUltimoDisparo].ActualTime = 2;
			//---------------------
			listaDisparosActivos[indiceUltimoDisparo] = true;
			
			// The index wraps after slot 8, so a tenth shot reuses slot 0 even while that shot is
			// still flying.
			indiceUltimoDisparo++;
			if(indiceUltimoDisparo >= listaDisparos.Count)
				indiceUltimoDisparo = 0;
	
			temporizadorForzandoDisparando.ActualTime = 0.5f; 
		}
	}
	#endregion
	#region Vida		
	
	public void Reset()
	{
		for(int a=0; a<listaDisparos.Count; a++)
		{
			listaDisparos[a].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
			listaDisparosActivos[a] = false;
			listaTemporizadoresVida[a].ActualTime = 0;
		}
	}
	#endregion
	
	#region IA
	/// <summary>
	/// Frees slot i and spawns waves at the shot's position: one exactly there, or for larger
	/// counts that many scattered with each axis offset from -300 up to about +300.
	/// </summary>
	private void LanzarOnda(int i, cManejadorOndasEnergia manejadorOndas, int numOndasALanzar)
	{
		//Lanzamos onda
		listaDisparosActivos[i] = false;
		listaTemporizadoresVida[i].ActualTime = 0;
		if(numOndasALanzar == 1)
		{
			manejadorOndas.NuevaOndaEnergia(listaDisparos[i].Position2D, "explosionEnergetica", false, true);									
		}
		else
		{
			for(int a=0; a<numOndasALanzar; a++)
			{						
				Vector2 offset = new Vector2(-300+dBase.Randomizer.GetRandomInt(0,600),-300+dBase.Randomizer.GetRandomInt(0,600));														
				manejadorOndas.NuevaOndaEnergia(listaDisparos[i].Position2D+offset, "explosionEnergetica", false, true);			
			}
		}
		// Parking comes last because the waves above read the shot's position.
		listaDisparos[i].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
	}
	
	public void UpdateIA(cTerrain2D terreno,
	                     cManejadorOndasEnergia manejadorOndas,
	                     List<cFantasma2D> listaFantasmas)
	{
		for(int a=0; a<listaDisparos.Count; a++)
		{
			if(listaDisparosActivos[a])
			{
				// Fast shots travel 24 units per update and slow ones 12, along the nudged
				// direction.
				listaDisparos[a].Position2D += listaVelocidades[a]*listaDirecciones[a];
				listaDisparos[a].Play();
				
				//Lanzamos onda
				if(listaTemporizadoresVida[a].GetZero())
				{
					// Expiry without a hit still bursts: one wave for a fast shot, four for a slow
					// one.
					if(listaDisparosRapidos[a])
					{
						LanzarOnda(a, manejadorOndas, 1);												
					}
					else
					{
						LanzarOnda(a, manejadorOndas, 4);																				
					}
				}
				else
				{
					if(listaDisparosRapidos[a])
					{
						//Condicion de impacto
						for(int b=0; b<listaFantasmas.Count; b++)
						{
							if(listaFantasmas[b].EsTipoFantasmaZombie)
							{
								if(dBase.Basics.InRadius2D(listaFantasmas[b].Position2D, listaDisparos[a].Position2D, 100))
								{
									//Generamos explosion, morimos
									listaFantasmas[b].MatarConExplosion(listaDisparos[a].Position2D);																
										LanzarOnda(a, manejadorOndas, 1);																				
									// Pushing b past the count ends the scan after the first hit,
									// since the slot has just been freed.
									b = 999999;
								}
							}
						}
					}
					else
					{
						for(int b=0; b<listaFantasmas.Count; b++)
						{
							if(listaFantasmas[b].EsTipoFantasmaZombie)
							{
								// A slow shot triggers when any zombie ghost comes within 200,
								// then kills every zombie ghost within 400, a wider ring than the
								// trigger.
								if(dBase.Basics.InRadius2D(listaFantasmas[b].Position2D, listaDisparos[a].Position2D, 200))
								{
									//explosion carga
									for(int c=0; c<listaFantasmas.Count; c++)
									{
										if(listaFantasmas[c].EsTipoFantasmaZombie)
										{
											if(dBase.Basics.InRadius2D(listaFantasmas[c].Position2D, listaDisparos[a].Position2D, 400))
											{
												//Generamos explosion, morimos
												listaFantasmas[c].MatarConExplosion(listaDisparos[a].Position2D);																											
											}											
										}
									}									
									
									LanzarOnda(a, manejadorOndas, 4);																				
									b = 999999;
								}
							}
						}
					}										
				}
			}
			else
			{
				// Re-parked each update so an unused or freed slot stays at the parking position.
				listaDisparos[a].Position2D = cGenericMovable.POSICIONATOMARPORCULO2D;
			}
			
			listaTemporizadoresVida[a].Update();
			listaDisparos[a].Update();
			
			// RQG is recomputed from the terrain at the shot's current position every update,
			// parked slots included.
			listaDisparos[a].RQG = dBase.Basics.GetRQGInTerrain(listaDisparos[a].Position2D, terreno);
		}
		temporizadorEntreDisparos.Update();
		temporizadorForzandoDisparando.Update();
	}
	#endregion	
}

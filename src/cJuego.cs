using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

/// <summary>
/// The start: builds cBase with its content managers in the constructor (cBase creates the
/// GraphicsDeviceManager there), then hands every frame to cBase and to the game logic.
/// </summary>
public class cJuego : Game
{
    // 0 principal y Juego, 1 el terreno de cada nivel, 2 intros, 3 explicaciones de nivel
    const int NUM_CONTENT_MANAGERS = 4;

    internal cBase dBase;
    internal cLogicaPNG logica;

    public cJuego()
    {
        List<ContentManager> listaContentManagers = new List<ContentManager>();
        for (int i = 0; i < NUM_CONTENT_MANAGERS; i++)
        {
            listaContentManagers.Add(new ContentManager(Services));
        }
        dBase = new cBase(this, listaContentManagers);
    }

    protected override void Initialize()
    {
        // cBase creates the scene managers, the SpriteBatch and the texts before anything loads.
        dBase.Initialize();
        base.Initialize();
    }

    protected override void LoadContent()
    {
        dBase.LoadContent();
        logica = new cLogicaPNG(dBase);
    }

    protected override void Update(GameTime gameTime)
    {
        // cBase first: it empties the texts, reads the pad and sets FSpeed for the logic.
        dBase.Update(gameTime);
        logica.Update(gameTime);
        base.Update(gameTime);
    }

    protected override void Draw(GameTime gameTime)
    {
        dBase.Draw(gameTime);
        base.Draw(gameTime);
    }

    static void Main()
    {
        using (cJuego juego = new cJuego())
        {
            juego.Run();
        }
    }
}

using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class PlayerDataTests
    {
        /// <summary>J06: on the tester path the save indicator shows the save of the returning player's garden load, then
        /// hides 3 s after it finished.</summary>
        [Fact]
        public void TheSaveOnTheGardensLoadShowsTheSaveIndicatorThenItGoesOff()
        {
            Start.Game(SOLLERIOConstants.Scenes.Developments.APP_SETUP, 0.5f, () => ES2.Save(4, "GameLevel"));
            Start.Click("Canvas/uiSelectAppEnv/buttonDevelopment", 1f);
            Start.Click("Canvas/disclaimerWindow/okButton", 6f);
            Start.Click("UI/Splash/MainMenuWindow(Clone)/playButton", 3f);

            const string indicator = "ProjectContext/CanvasSaveIndicator(Clone)";
            Assert.True(Engine.Find(indicator).GetComponent<Canvas>().enabled);
            Assert.Equal("FINISH SAVE PlayerData", Start.Text(indicator + "/textIndicator"));
            Engine.Run(4f);
            Assert.False(Engine.Find(indicator).GetComponent<Canvas>().enabled);
        }
    }
}

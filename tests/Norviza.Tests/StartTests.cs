// The launch: server check → start → 360 login → AUTH → INIT → the lobby (issues 3 and 5).
using System.Linq;
using lormevex;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheGameReachesTheLobbyWithInitsValuesOnItsLabels()
	{
		using (Game g = new Game())
		{
			Assert.Equal("5", GameObject.Find("UIManager/lblLeftShoes").GetComponent<UILabel>().text);
			Assert.Equal("10", GameObject.Find("UIManager/lblMyGold").GetComponent<UILabel>().text);
			Assert.Equal("5,000", GameObject.Find("UIManager/lblMyMoney").GetComponent<UILabel>().text);
		}
	}
}

// OceanTreasure/JackpotWinner.cs and ValriZo/PlayerSystem.cs import this namespace; nothing in it is used, so it only has to exist.
namespace UI
{
}

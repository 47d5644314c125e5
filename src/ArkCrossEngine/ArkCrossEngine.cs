// OceanTreasure/ChangeWeaponWindowHandler.cs and BulletElectricContainer.cs import this namespace; nothing in it is used, so it only has to exist.
namespace ArkCrossEngine
{
}

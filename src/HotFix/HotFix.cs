// ValriZo/GiftSystem.cs, LotterySystem.cs and MailSystem.cs import this namespace; nothing in it is used, so it only has to exist.
namespace HotFix
{
}

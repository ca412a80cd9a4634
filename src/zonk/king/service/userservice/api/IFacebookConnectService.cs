/*
 * Declares a service that exposes only a parameterless Start method.
 */
namespace com.telrania.zonk.king.service.userservice.api
{
public interface IFacebookConnectService
{
	void Start();
}
}

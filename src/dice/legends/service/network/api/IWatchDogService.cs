/*
 * A watchdog that offers only start and stop calls.
 */
namespace com.telrania.dice.legends.service.network.api {
    public interface IWatchDogService {
       void Start();
       void Stop(); 
    }
}

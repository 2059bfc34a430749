/*
 * Gives static access to the scene's controllers and managers. Each serialized reference is
 * assigned in the Inspector on the single GameMediator object, and each static property reads it
 * back through the singleton's _Instance. Other classes, such as the offline bonus and top
 * controllers, call GameMediator.X instead of keeping their own references.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitySingleton;
using UnityGame.Obrarex;

public class GameMediator : MonoBehaviourProtectedSingleton<GameMediator>
{
    /// <summary>
    /// Nothing here assigns these fields in code, so a slot left empty in the Inspector comes back
    /// as null from its property.
    /// </summary>
    [SerializeField] private ShopController _shopController;
    [SerializeField] private TopController _topController;
    [SerializeField] private OfflineBonusController _offlineBonusController;
    [SerializeField] private CommonController _commonController;
    [SerializeField] private GachaController _gachaController;
    [SerializeField] private CustomController _customController;
    [SerializeField] private GameManager _gameManager;
    [SerializeField] private GameBaseParament _gameBaseParament;
    [SerializeField] private PlayerPointsController _playerPointsController;

    public static ShopController ShopController
    {
        // Every getter goes through _Instance, so these only work after the singleton base class
        // has set it.
        get { return _Instance._shopController; }
    }

    public static TopController TopController
    {
        get { return _Instance._topController; }
    }

    public static OfflineBonusController OfflineBonusController
    {
        get { return _Instance._offlineBonusController; }
    }
    
    public static CommonController CommonController
    {
        get { return _Instance._commonController; }
    }

    public static GachaController GachaController
    {
        get { return _Instance._gachaController; }
    }

    public static CustomController CustomController
    {
        get { return _Instance._customController; }
    }

    public static GameManager GameManager
    {
        get { return _Instance._gameManager; }
    }

    public static GameBaseParament GameBaseParament
    {
        get { return _Instance._gameBaseParament; }
    }

    public static PlayerPointsController PlayerPointsController
    {
        get { return _Instance._playerPointsController; }
    }
}

/*
 * Data asset describing one buildable object: its display name, icon, the prefab to spawn, a type
 * and element, and numeric stats for quality, range, energy use and creation, and happiness and
 * unhappiness effects. Values are filled in the Inspector and exposed only through getter
 * properties, so code using this class reads them but cannot assign them.
 */
using UnityEngine;



/// <summary>
/// Adds an entry to the Assets Create menu so designers can make one asset per buildable object.
/// </summary>
[CreateAssetMenu]
    public class ConstructableObject : ScriptableObject
    {
        [SerializeField]
        string _name;

        [SerializeField]
        Sprite _icon;

        [SerializeField]
        GameObject _prefab;

        [SerializeField]
        int _quality;

        [SerializeField]
        ObjectType _type;

        [SerializeField]
        int _range;

        /// <summary>
        /// TextArea gives these two strings a multi-line Inspector box that grows from 3 to 10
        /// lines.
        /// </summary>
        [SerializeField]
        [TextArea(3, 10)]
        string _bonus;

        [SerializeField]
        [TextArea(3, 10)]
        string _description;

        [SerializeField]
        int _energyUse;

        [SerializeField]
        int _energyCreation;

        [SerializeField]
        int _happyness;

        /// <summary>
        /// Backs the Unhappyness property; Unity stores serialized values by field name, so
        /// renaming this or any other serialized field drops values already set in existing assets.
        /// </summary>
        [SerializeField]
        int _uphappyness;

        [SerializeField]
        Element _element;


        public string Name
        {
            get { return this._name; }
        }

        public Sprite Icon
        {
            get { return this._icon; }
        }

        public GameObject Prefab
        {
            get { return this._prefab; }
        }

        public int Quality
        {
            get { return this._quality; }
        }

        public ObjectType Type
        {
            get { return this._type; }
        }

        public int Range
        {
            get { return this._range; }
        }

        public string Bonus
        {
            get { return this._bonus; }
        }

        public string Description
        {
            get { return this._description; }
        }

        public int EnergyUse
        {
            get { return this._energyUse; }
        }
        public int EnergyCreation
        {
            get { return this._energyCreation; }
        }
        public int Happyness
        {
            get { return this._happyness; }
        }
        public int Unhappyness
        {
            get { return this._uphappyness; }
        }
        public Element Element
        {
            get { return this._element; }
        }

    }

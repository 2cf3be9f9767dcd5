/*
 * Reads a newline-separated resource list and sends each entry to one of two virtual hooks, chosen
 * by an optional spread flag. Each line is split on colons into category, code, index and flag.
 * Subclasses override the hooks; here the spread hook is empty and the non-spread hook only
 * switches over categories.
 */
using System;
using UnityEngine;
using utillity;

namespace behavior
{
    public class ActionRoot : Action
    {
        protected Vector3 vOffset = Vector3.zero;
        protected Vector3 vRotation = Vector3.zero;
        protected Vector3 vScale = Vector3.zero;

        public ActionRoot() : base()
        {
        }
        /// <summary>
        /// Empty input returns at once; otherwise every line must have at least three fields.
        /// </summary>
        public void onResourcesParser(string _parser)
        {
            if (sFunction.isEmpty(_parser))
            {
                return;
            }

            string[] _parsers = Parser.parserFromSplit(_parser, "\n");

            if (null != _parsers)
            {
                for (int i = 0; i < _parsers.Length; ++i)
                {
                    string[] _category = Parser.parserFromSplit(_parsers[i], ":");
                    string _resouce = _category[0];
                    string _prefab = _category[1];
                    string _index = _category[2];
                    // Without a fourth field the entry is treated as non-spread.
                    string _spread = "false";

                    if(_category.Length ==4)
                    {
                        _spread = _category[3];
                    }

                    // Case-sensitive: "gft:icon01:5:true" calls the spread hook with ("gft",
                    // "icon01", 5), while "True" or a missing flag goes to the non-spread hook.
                    if (_spread.Equals("true"))
                    {
                        // The index must be a decimal ulong, or ulong.Parse throws.
                        onSpreadResourcesParser(_resouce, _prefab, ulong.Parse(_index));
                    }
                    else
                    {
                        onNoneSpreadResourcesParser(_resouce, _prefab, ulong.Parse(_index));
                    }

                }
            }
        }
        public virtual void onSpreadResourcesParser(string _category, string _code, ulong _idx)
        {
        }
        public virtual void onNoneSpreadResourcesParser(string _category, string _code, ulong _idx)
        {
            switch (_category)
            {
                case "gft": // friends
                    break;
                case "get":  // item icon
                    break;
            }
        }
    } // ActionRoot ;
} // behavior ;

/*
 * Static helpers for the behavior system. They map numeric action ids to pooled action objects,
 * turn colon-separated command strings into pooled behavior commands bound to an ICommandAction,
 * and parse colon-separated text into vectors. Actions and commands are popped from the
 * ClassObjectPool rather than constructed. Text counts as empty when it is null, the empty string
 * or the literal none. The vector parsers return @global.sValue.gEmptyVector3 for empty text and
 * for a wrong field count.
 */
using System;
using UnityEngine;

namespace behavior
{
    public class sFunction
    {
        #region static function

        /// <summary>
        /// Returns null for any id outside 1, 10001–10008, 20001–20008 and 30001–30004.
        /// </summary>
        static public ActionRoot createAction( UInt64 _idx )
        {

            ActionRoot retValue = null;

            // The range check runs before the subtraction, so the UInt64 offset cannot wrap. 10005
            // gives offset 4 and pops Action10005.
            if( _idx >= 10001 && _idx <= 10008 )
            {
                switch( _idx - 10001 )
                {
                    case 0 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10001>();
                        break;

                    case 1 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10002>();
                        break;

                    case 2 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10003>();
                        break;

                    case 3 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10004>();
                        break;

                    case 4 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10005>();
                        break;

                    case 5 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10006>();
                        break;

                    case 6 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10007>();
                        break;

                    case 7 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action10008>();
                        break;
                }
            }

            // The ranges do not overlap, so at most one block assigns retValue. Example: 20003 −
            // 20001 = 2 selects Action20003.
            if( _idx >= 20001 && _idx <= 20008 )
            {
                switch( _idx - 20001 )
                {
                    case 0 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20001>();
                        break;

                    case 1 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20002>();
                        break;
                    
                    case 2 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20003>();
                        break;

                    case 3 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20004>();
                        break;

                    case 4 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20005>();
                        break;

                    case 5 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20006>();
                        break;
                    
                    case 6 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20007>();
                        break;

                    case 7 :
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action20008>();
                        break;
                }
            }

            if( _idx >= 30001 && _idx <= 30004 )
            {
                switch( _idx - 30001)
                {
                    case 0:
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action30001>();
                        break;
                    case 1:
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action30002>();
                        break;
                    case 2:
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action30003>();
                        break;
                    case 3:
                        retValue = SingletonObject<ClassObjectPool>.instance.pop<Action30004>();
                        break;
                }
            }

            // Id 1 is a single case outside the numbered bands.
            if (_idx ==  1)
            {
                retValue = SingletonObject<ClassObjectPool>.instance.pop<Action001>();
            }

            return retValue;
        }

        /// <summary>
        /// Input has the form name:arg1:arg2, split on colons. The first field picks the command
        /// and the rest are its arguments. A null _comand or an unrecognised name returns null.
        /// </summary>
        static public BehaviorCommand createBehaviorCommand( string _parser, ICommandAction _comand )
        {
            if( null == _comand ) return null;

            BehaviorCommand retValue = null;

            string[] tmpSplit = utillity.Parser.parserFromSplit( _parser, ":" );

            if( null != tmpSplit )
            {
                switch( tmpSplit[0] )
                {
                    case "doLoadResource":
                        doLoadResource tmpLoadResource = SingletonObject<ClassObjectPool>.instance.pop<doLoadResource>();
                        string tmpAssetParameter = string.Empty;

                        // Colons already separate fields, so arguments use = in their place and
                        // are converted back here, each on its own line. Example:
                        // doLoadResource:a=b:c=d gives "a:b" and "c:d", each followed by a
                        // newline.
                        for( int i = 1 ; i < tmpSplit.Length ; ++i )
                        {
                            string tmpStr = tmpSplit[i].Replace( "=", ":" );

                            tmpAssetParameter += string.Format( "{0}\n",tmpStr );
                        }
                        tmpLoadResource.onStart( new BehaviorCommand.ActionString(_comand.doLoadResource), tmpAssetParameter );

                        retValue = tmpLoadResource;
                        break;

                    case "doRandomAniamtion":
                        doRandomAniamtion tmpRandomAni = SingletonObject<ClassObjectPool>.instance.pop<doRandomAniamtion>();
                        // Needs at least one argument after the name; a bare doRandomAniamtion
                        // throws IndexOutOfRangeException.
                        tmpRandomAni.onStart( _comand.doRandomAniamtion, tmpSplit[1] );

                        retValue = tmpRandomAni;
                        break;

                    case "doAnimation":
                        doAniamtion tmpAni = SingletonObject<ClassObjectPool>.instance.pop<doAniamtion>();
                        // Needs two arguments after the name, as in doAnimation:x:y, or indexing
                        // fails.
                        tmpAni.onStart( _comand.doAniamtion, tmpSplit[1], tmpSplit[2] );

                        retValue = tmpAni;
                        break;

                    case "doDeath":
                        doDeath tmpDeath = SingletonObject<ClassObjectPool>.instance.pop<doDeath>();
                        tmpDeath.onStart( _comand.doDeath );

                        retValue = tmpDeath;
                        break;

                    case "doDamage":
                        Boolean tmpIsBlock = false;

                        // The blocking flag is read only when exactly one argument is given.
                        // Boolean.Parse accepts true or false in any letter case and throws on
                        // other text; with no argument or several arguments, the flag stays false.
                        if( 2 == tmpSplit.Length ) tmpIsBlock = Boolean.Parse( tmpSplit[1] );

                        doDamage tmpDamage = SingletonObject<ClassObjectPool>.instance.pop<doDamage>();
                        tmpDamage.onStart( _comand.doDamage, tmpIsBlock );

                        retValue = tmpDamage;
                        break;

                    case "doReturn":
                        doReturn tmpReturn = SingletonObject<ClassObjectPool>.instance.pop<doReturn>();
                        tmpReturn.onStart( _comand.doReturn );

                        retValue = tmpReturn;
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Null, empty and the literal none count as empty; any other text, including whitespace,
        /// does not.
        /// </summary>
        static public Boolean isEmpty( String _value )
        {
            if (String.IsNullOrEmpty(_value)) return true;

            if (_value.Equals("none")) return true;

            return false;
        }

        static public Vector3 toVector3( String _value )
        {
            if( String.IsNullOrEmpty( _value ) ) return @global.sValue.gEmptyVector3;

            if( _value.Equals("none") ) return @global.sValue.gEmptyVector3;

            // Example: 1:2.5:-3 gives (1, 2.5, -3), while two or four fields give gEmptyVector3.
            string[] tmpSplit = utillity.Parser.parserFromSplit( _value, ":" );

            if( null == tmpSplit || tmpSplit.Length != 3 ) return @global.sValue.gEmptyVector3;

            Vector3 tmpVector = Vector3.zero;

            // float.Parse uses the current culture and throws on text that is not a number.
            tmpVector.x = float.Parse(tmpSplit[0]);
            tmpVector.y = float.Parse(tmpSplit[1]);
            tmpVector.z = float.Parse(tmpSplit[2]);

            return tmpVector;
        }

        static public Vector2 toVector2( String _value )
        {
            // The fallback is the Vector3 constant converted to Vector2, so its z component is
            // dropped.
            if( String.IsNullOrEmpty( _value ) ) return @global.sValue.gEmptyVector3;

            if( _value.Equals("none") ) return @global.sValue.gEmptyVector3;

            string[] tmpSplit = utillity.Parser.parserFromSplit( _value, ":" );

            // Exactly two fields are needed; for example, 4:0.5 gives (4, 0.5).
            if( null == tmpSplit || tmpSplit.Length != 2 ) return @global.sValue.gEmptyVector3;

            Vector2 tmpVector = Vector2.zero;

            tmpVector.x = float.Parse(tmpSplit[0]);
            tmpVector.y = float.Parse(tmpSplit[1]);

            return tmpVector;
        }
        #endregion
    }
}

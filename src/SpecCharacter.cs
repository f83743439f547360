using System;
using UnityEngine;

//This Class was design for each character (MC and Associated)
//to handle these stats:
//All of attribute base on character (Dmg, CritDmg, Crit...)
//All of Attribute passive for character if they reached the level (ArrDmgAff, ...)
//All of attribute was affected when level was upgraded (DmgPS,...)
//then these values will be use to compute total values

public class SpecCharacter
{
   //CurrentCombo
   public int currentCombo = 0;

   //Dmg, Crit will be invariance base on Character
   public readonly float DmgCritBase, CritBase;

   //Attribute passive for each character
   private float[] arrayDmgBase; // return DmgTotal based on combo
   public float[] ArrayDmgAff = null;
   public DamageTextType[] ArrayCrit = null;

   //Attribute passive that will be changed or increased when level of character get increased
   private float DmgPs;  //increase dmgOfPassive
   private float DmgCritPs; // increase dmgCritOfPassive
   private float CritPs; //increase critOfPassive
   
   //Rule for Attribute that will be increased or changed when Level increased
   //Will upgrade follow the code ResetUser, AffectPs
   //The passive's effective will be affected when charLevel increase

   private bool isCrit = false;

   public SpecCharacter(float dmgCritBase, float critBase, float[] arrayDmgAff, DamageTextType[] arrayCrit)
   {
      this.DmgCritBase = dmgCritBase;
      this.CritBase = critBase;
      this.ArrayDmgAff = arrayDmgAff;
      this.ArrayCrit = arrayCrit;

      ResetUser();
   }

   //total dmg of the basic attack
   public float DmgBase
   {
      get { return this.arrayDmgBase == null ? 0 : this.arrayDmgBase[this.currentCombo]; }
   }
   //total dmg of all attack include passive effective   
   public float DmgTotal
   {
      get
      {
         return this.DmgBase + this.DmgPs + 
            (this.isCrit == true ? ((this.DmgCritTotal / 100) * this.DmgBase) : 0);
      }
   }

   //total dmg crit
   private float DmgCritTotal { get { return this.DmgCritBase + this.DmgCritPs; } }
   //crit of total (base + passive)
   private float CritTotal { get { return this.CritBase + this.CritPs; } }  
   
   //Compute dmg of User
   //Use to compute dmg of player (attacking)
   public void ComputeDmgUser(bool isDebugDamage, int combo)
   {
      this.currentCombo = Mathf.Clamp(combo, 0, this.ArrayDmgAff.Length - 1);
      //GET ISCRIT BASE ON TOTAL CRIT ATTACK
      float critRoll;
      this.isCrit = Utilities.GetDecision(this.CritTotal, out critRoll); //get the decision for crit base on crit base (normal) and crit total (normal + passive)    
      //if crit raised by passive, compute
      bool isCritPs = this.CritBase < critRoll && critRoll < this.CritTotal && isCrit;
      bool isUsingPs = this.DmgPs > 0 || isCritPs && this.DmgCritTotal > 0;

      this.BonusDmgToArray(this.IndexPassive
        , ((isCrit ? this.DmgCritBase / 100 : 0) + (!isCritPs && isCrit ? this.DmgCritPs / 100 : 0)) * this.arrayDmgBase[0]
        , "CritDmg"
        , false, isCrit);

      this.BonusDmgToArray(this.IndexPassive
      , (float)(this.DmgPs + (!isCritPs ? 0 : (this.DmgCritPs / 100 * this.arrayDmgBase[0])))
      , "<b>Passive</b> DmgPs " + this.DmgPs + " || CritDmgPs "  + (!isCritPs ? 0 : (this.DmgCritPs / 100) * this.arrayDmgBase[0]),
      true, !isCrit);
   }
   private void BonusDmgToArray(int indexPs, float dmgPsBonus, string log, bool isPs = false, bool isCrit = false)
   {
      if (dmgPsBonus <= 0) return;
      if (isPs)
      {
         for (int i = 0; i < this.ArrayDmgAff.Length; i++)
            this.ArrayDmgAff[i] += (float)dmgPsBonus;
      }
           
      else
         this.ArrayDmgAff[indexPs] += (float)dmgPsBonus;

      if (isPs)
         for (int i = 0; i < ArrayCrit.Length; i++)
            ArrayCrit[i] = DamageTextType.Passive;
      else
         ArrayCrit[indexPs] = isCrit ? DamageTextType.Crit2X : DamageTextType.Normal;
      
      
   }

   //Define and Reset Attribute base for all user
   public void ResetDmgBase(float[] dmgs, DamageTextType[] crits, float dmgCharPet, int combo)
   {
      this.currentCombo = Mathf.Clamp(combo, 0, this.ArrayDmgAff.Length - 1);
      this.ArrayDmgAff = dmgs;
      this.ArrayCrit = crits;
      for (int i = 0; i < this.ArrayDmgAff.Length; i++)
      {
         this.ArrayDmgAff[i] += (float)dmgCharPet;
      }

      this.arrayDmgBase = new float[ArrayDmgAff.Length];
      Array.Copy(ArrayDmgAff, arrayDmgBase, ArrayDmgAff.Length);
   }

   //Update Attribute realtime
   //Input: dmgPs (float): dmg passive
   //       dmgCritPs ( float ): dmg crit passive
   //       critPs (float): crit passive
   public void AffectPs(float dmgPs, float dmgcritPs, float critPs)
   {
      //Affect value to Attribute, update on realtime
      this.DmgPs = dmgPs;
      this.DmgCritPs = dmgcritPs;
      this.CritPs = critPs;
   }

   public void ResetUser()
   {
      //Set all passive attribute to 0
      this.DmgPs = 0;
      this.DmgCritPs = 0;
      this.CritPs = 0;
   }

   private void LogFormat(string hexC, string format, params object[] par)
   {
      var log = string.Format("<color={0}>{1}</color>",
         hexC, format);
   }

   private int IndexPassive
   {
      get
      {
         //Index of dmg attribute that will be increased by passive
         foreach (DamageTextType critDe in this.ArrayCrit)
         {
            if (critDe != DamageTextType.Crit)
            {
               return Array.IndexOf(this.ArrayCrit, critDe);
            }
         }
         return 0;
      }
   }
}

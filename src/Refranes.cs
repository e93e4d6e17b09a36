/*
 * Keeps a fixed list of sayings and returns one at random from getRefran.
 */
using UnityEngine;
using System;

public static class Refranes {
	/// <summary>
	/// One generator is created when the class initializes and shared by every call, so successive
	/// calls draw from one sequence.
	/// </summary>
	private static System.Random _rnd = new System.Random();

	/// <summary>
	/// A public array: callers may replace entries, and getRefran reads Length on each call.
	/// </summary>
	public static string[] _refranes = { 
		"A caballo regalao no se le mira el colmillo.",
		"A la tercera va la vencida.",
		"A veces sale más caro el collar que el perro.",
		"Al mal tiempo buen acara.",
		"Al pan pan y al vino vino.",
		"Al que a buen árbol se arrima buena sombra lo cobija.",
		"Al que Dios se lo da San Pedro se lo bendiga.",
		"Barriga llena, corazón contento.",
		"Borrón y cuenta nueva.",
		"Camarón que se duerme se lo lleva la corriente.",
		"Con la boca es un mamey.",
		"Cuando el río suena es porque agua trae.",
		"De tal palo tal astilla.",
		"Del dicho al hecho hay un gran trecho.",
		"Dios los cría y ellos se juntan.",
		"Donde comen dos comen tres.",
		"Donde hubo fuego cenizas quedan.",
		"Donde manda capitán no manda marinero.",
		"Dos cabezas piensan mejor que una.",
		"El amor y el interés se fueron al campo un día y más pudo el interés que el amor que te tenía.",
		"El hombre es como el oso, mientras más feo más hermoso.",
		"El mono sabe el palo al que trepa.",
		"El perfume bueno viene en potes pequeños.",
		"El que busca encuentra.",
		"Todo lo que sube tiene que bajar.",
		"Tanto nadar para morir en la orilla.",
		"Ser jíbaro es cosa buena.",
		"Sarna con gusto no pica.",
		"Pa que falte que sobre.",
		"Nunca es tarde si la dicha es buena.",
		"No hay mal que por bien no venga.",
	};
	
	public static string getRefran() {
		// Next(n) returns 0 to n-1, so with 31 entries the index runs 0 to 30; an empty array
		// makes the index access throw.
		return _refranes[_rnd.Next(_refranes.Length)]; 
	}
}

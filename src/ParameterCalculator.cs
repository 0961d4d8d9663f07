/*
 * Computes currents and voltages for the components on the playground matrix and reports wiring
 * errors. CalculateParameters merges wired pads into nodes, picks the conducting branches and runs
 * error checks in priority order. It then solves the node and branch equations in Solve by
 * Gauss-Jordan elimination. Finally it writes the magnitudes back into each component and its
 * element, and only afterwards sends any error. ECSwitcher calls it whenever its state changes.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;

/// <summary>
/// Считает различные параметры элементов
/// </summary>
public class ParameterCalculator : MonoBehaviour {

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    const double Eps = 1e-9;

    // Узлы - контакты, соединённые проводами. Каждый компонент - ветвь между своими контактами:
    // батарея - источник своего напряжения, лампа и резистор - своё сопротивление, амперметр и
    // замкнутый ключ - без сопротивления; вольтметр и разомкнутый ключ тока не проводят.
    // Ошибки уходят в автомат лабораторной через ECPlaymakerBridge.
    public void CalculateParameters(PlayGround playground) {
        var components = playground.ComponentsOnMatrix.Where(x => x.Element() != null).ToList();
        var node = new Dictionary<ContactPad, int>();
        // Each pad starts with its own label 0..count-1. Join then relabels, so labels stay in
        // that range but have gaps; Solve still reserves a row and column for every label.
        foreach (var pad in components.SelectMany(x => x.contactPads)) node[pad] = node.Count;
        // Wires touching a component off the matrix or without an element are ignored.
        foreach (var conn in playground.AllConnections.Where(x => node.ContainsKey(x.APad) && node.ContainsKey(x.BPad)))
            Join(node, conn.APad, conn.BPad);
        var branches = components.Where(x => !(x is ECVoltmeter) && !(x is ECSwitcher && !((ECSwitcher)x).Switched)).ToList();
        var batteries = components.OfType<ECBattery>().ToList();
        var bridge = playground.GetComponent<ECPlaymakerBridge>();
        // Also collapses ammeters and closed switches, so a battery whose two pads share a value
        // here is shorted with no resistance between its terminals.
        var noResistance = new Dictionary<ContactPad, int>(node);
        foreach (var c in branches.Where(b => !(b is ECBattery) && Resistance(b) == 0)) Join(noResistance, Plus(c), Minus(c));
        FsmEvent error = null;
        // Stays null when either of the first two checks fires, so every amperage and voltage
        // below is written as 0.
        double[] solved = null;
        // Only the first matching error is reported. Ends sorts the two node labels, so an ammeter
        // placed across a battery matches in either orientation.
        if (components.OfType<ECAmmeter>().Any(a => batteries.Any(b => Ends(node, a).SequenceEqual(Ends(node, b)))))
            error = bridge.wrongConnectionEvent;
        else if (batteries.Any(b => noResistance[Plus(b)] == noResistance[Minus(b)]))
            error = bridge.shortCircuitEvent;
        else if ((solved = Solve(node, branches)) == null)
            error = bridge.unknownErrorEvent;
        // Вольтметр в цепи последовательно: ток не идёт, а пошёл бы, будь вольтметр проводом
        else if (solved.Skip(node.Count).All(i => Math.Abs(i) < Eps) && components.OfType<ECVoltmeter>().Any(v => {
                var y = Solve(node, branches.Concat(new[] { v }).ToList());
                return y != null && Math.Abs(y[y.Length - 1]) > Eps;
            }))
            error = bridge.wrongConnectionEvent;
        // Merges the ends of every branch, so pads share a value only when wires or conducting
        // parts link them. Otherwise their potentials are free unknowns that Solve sets to 0, and
        // the reading is forced to 0.
        var part = new Dictionary<ContactPad, int>(node);
        foreach (var c in branches) Join(part, Plus(c), Minus(c));
        foreach (var c in components)
        {
            int k = branches.IndexOf(c);
            // k is -1 for voltmeters and open switches, which get 0. Only the magnitude is kept,
            // so direction is lost.
            c.Element().Amperage = c.amperage = solved == null || k < 0 ? 0 : (float)Math.Abs(solved[node.Count + k]);
            // Batteries keep their configured voltage.
            if (!(c is ECBattery))
            {
                bool joined = part[Plus(c)] == part[Minus(c)];
                c.Element().Voltage = c.voltage = solved == null || !joined ? 0 : (float)Math.Abs(solved[node[Plus(c)]] - solved[node[Minus(c)]]);
            }
        }
        if (error != null)
        {
            bridge.SendError(error);
        }
    }

    static ContactPad Plus(ElecticComponent c) {
        return c.contactPads.First(x => x.name == "PlusPad");
    }

    static ContactPad Minus(ElecticComponent c) {
        return c.contactPads.First(x => x.name == "MinusPad");
    }

    static int[] Ends(Dictionary<ContactPad, int> node, ElecticComponent c) {
        // Sorted so that the same two nodes compare equal in either order.
        return new[] { node[Plus(c)], node[Minus(c)] }.OrderBy(x => x).ToArray();
    }

    static float Resistance(ElecticComponent c) {
        // Batteries, ammeters, switches and voltmeters all count as 0 ohms.
        return c is ECLamp || c is ECResistor ? c.Element().Resistance : 0;
    }

    // Контакты узла b переходят в узел a
    static void Join(Dictionary<ContactPad, int> node, ContactPad a, ContactPad b) {
        int from = node[b], to = node[a];
        // Every pad carrying b's old label takes a's label. Joining pads already in one node
        // changes nothing.
        foreach (var pad in node.Keys.ToList())
        {
            if (node[pad] == from) node[pad] = to;
        }
    }

    // Неизвестные - напряжения узлов, затем токи ветвей. Для узла сумма выходящих токов 0, для ветви
    // U(плюс) - U(минус) - R*I = E. Неизвестные, которые цепь не определяет, - 0; null, если уравнения
    // противоречат друг другу.
    static double[] Solve(Dictionary<ContactPad, int> node, List<ElecticComponent> branches) {
        // One potential per pad label plus one current per branch; column n holds the right-hand
        // side.
        int n = node.Count + branches.Count;
        var m = new double[n][];
        for (int r = 0; r < n; r++) m[r] = new double[n + 1];
        for (int k = 0; k < branches.Count; k++)
        {
            int a = node[Plus(branches[k])], b = node[Minus(branches[k])], i = node.Count + k;
            // In the node rows, current k counts as leaving the plus node and entering the minus
            // node. For example, a lamp with R=4 between potentials 3 V and 1 V gives 3 - 1 - 4I =
            // 0, so I = 0.5.
            m[a][i] += 1;
            m[b][i] -= 1;
            m[i][a] += 1;
            m[i][b] -= 1;
            m[i][i] = -Resistance(branches[k]);
            m[i][n] = branches[k] is ECBattery ? branches[k].Element().Voltage : 0;
        }
        var pivots = new List<int>();
        // Partial pivoting picks the largest entry in the column. The pivot row is then removed
        // from every other row, so the matrix ends in reduced form without back-substitution.
        for (int col = 0; col < n && pivots.Count < n; col++)
        {
            int row = pivots.Count, best = row;
            for (int r = row + 1; r < n; r++) if (Math.Abs(m[r][col]) > Math.Abs(m[best][col])) best = r;
            // A column with no usable entry is a free unknown. Since no node is grounded, this is
            // what fixes one node's potential at 0 and the others relative to it.
            if (Math.Abs(m[best][col]) < Eps) continue;
            var swap = m[best]; m[best] = m[row]; m[row] = swap;
            for (int r = 0; r < n; r++)
            {
                double f = m[r][col] / m[row][col];
                if (r != row) for (int c = col; c <= n; c++) m[r][c] -= f * m[row][c];
            }
            pivots.Add(col);
        }
        // Rows past the pivots are zero on the left, so a nonzero right side means 0 = c, as with
        // two different batteries across the same nodes.
        if (m.Skip(pivots.Count).Any(r => Math.Abs(r[n]) > Eps)) return null;
        var x = new double[n];
        // Each pivot row keeps one nonzero left entry, so a division yields its unknown, and free
        // unknowns stay 0.
        for (int r = 0; r < pivots.Count; r++) x[pivots[r]] = m[r][n] / m[r][pivots[r]];
        return x;
    }
}

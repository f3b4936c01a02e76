// WelbeNix client: charts on Chart.js 4 with its datalabels plug-in (lib/chart.umd.min.js,
// lib/chartjs-plugin-datalabels.min.js). The Chart component calls charts.init after every render, so
// init replaces the chart already drawn on the canvas; charts.destroy frees it.
(function () {
    "use strict";

    const instances = new Map();

    window.charts = {
        init(canvasId, configJson) {
            const canvas = document.getElementById(canvasId);
            if (!canvas) return;
            const config = JSON.parse(configJson);
            const plugins = (config.options = config.options || {}).plugins = config.options.plugins || {};
            // Options sent as null take the library defaults; the legend shows only named datasets.
            if (plugins.legend == null) {
                plugins.legend = { display: (config.data?.datasets || []).some(d => d.label) };
            }
            // The pages name the axes "xAxes"/"yAxes": they are the chart's own x and y scales.
            const scales = config.options.scales || {};
            ["x", "y"].forEach(axis => {
                if (scales[axis + "Axes"]) {
                    scales[axis] = scales[axis + "Axes"];
                    delete scales[axis + "Axes"];
                }
            });
            window.charts.destroy(canvasId);
            config.plugins = [ChartDataLabels];
            instances.set(canvasId, new Chart(canvas, config));
        },

        destroy(canvasId) {
            const chart = instances.get(canvasId);
            if (chart) {
                chart.destroy();
                instances.delete(canvasId);
            }
        }
    };
})();

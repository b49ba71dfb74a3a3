// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
// The browser side of JavaScriptService: files and pictures arrive as .NET stream references.
window.velranex = {
    downloadFileFromStream: async (fileName, streamReference) => {
        const url = URL.createObjectURL(new Blob([await streamReference.arrayBuffer()]));
        const anchor = document.createElement('a');
        anchor.href = url;
        anchor.download = fileName ?? '';
        anchor.click();
        anchor.remove();
        URL.revokeObjectURL(url);
    },
    setImageFromStream: async (elementId, streamReference, mimeType) => {
        const blob = new Blob([await streamReference.arrayBuffer()], { type: mimeType });
        const image = document.getElementById(elementId);
        if (image) {
            if (image.src.startsWith('blob:')) {
                URL.revokeObjectURL(image.src);
            }
            image.src = URL.createObjectURL(blob);
        }
    }
};
